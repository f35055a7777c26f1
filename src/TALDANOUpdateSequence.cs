/*
 * Runs a firmware update of a connected dongle over an APRMIWrapper link. StartSequence sends a
 * status request, and the reply's version bytes feed CheckForUpdate. CheckForUpdate asks a web
 * service asynchronously; its answer leads through PerformUpdate's dialog to Update on a
 * background thread. That thread downloads images and streams them as init, data and end packets.
 * Replies arrive through onDataReceived on another thread, which sets the shared _updStatus,
 * ackReceived, _updErr and DongleCurrentAckStatus fields that the worker polls. Ending paths call
 * EndSequence, which sets Cancelled and raises onSequenceComplete with Output.
 */
using System;
using System.Threading;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Util;
using System.Net;
using System.IO;

namespace WelteLin
{
	public class TALDANOUpdateSequence : APRMISequenceInterface
	{
		/// <summary>
		/// Raised from EndSequence with Output as the sequence result.
		/// </summary>
		public event SequenceComplete onSequenceComplete;

		public enum UpdateStatus
		{
			NotUpdating,
			WaitingForVersion,
			BootLoaderPrepared,
			BootLoaderFlashing,
			BootloaderFailed,
			BootLoaderFinishRequested,
			BootLoaderFinished,
			AppPrepared,
			AppFlashing,
			AppFailed,
			AppFinishRequested,
			AppFinished
		}

		public enum UpdateError
		{
			SkippedPacket,
			CRCMismatch,
			SizeMismatch,
			BootLoaderOnly,
			SizeTooBig,
			FlashFailure,
			InvalidPacket,
			BootLoaderBad,
			BLCopyFailed,
			NoError
		}

		/// <summary>
		/// Compared against byte 2 of category 6 replies; only NoErrors counts as a packet ACK and
		/// only UpdateComplete finishes a phase.
		/// </summary>
		public enum UpdateACK
		{
			NoErrors = 0x10,
			BLAwaitingInit = 0x11,
			BLAwaitingData = 0x12,
			MAAwaitingInit = 0x13,
			MAAwaitingData = 0x14,
			ControlOK = 0x15,
			UpdateComplete = 0x16
		}

		/// <summary>
		/// Value is written into byte 2 of the init packet, so the dongle knows which image
		/// follows.
		/// </summary>
		public enum UpdateAreas
		{
			Bootloader = 0,
			App = 1
		}

		private APRMIWrapper Interface;
		private string Device;
		private APRMISequenceResult Output = new APRMISequenceResult("HW Update");
		private Activity Parent;
		private ProgressDialog progressDialog;
		private int stage = 0;
		/// <summary>
		/// Set by EndSequence; the worker thread checks it between phases and stops once the
		/// sequence has ended elsewhere.
		/// </summary>
		private bool Cancelled = false;

		UpdateStatus _updStatus = UpdateStatus.NotUpdating;
		UpdateError _updErr = UpdateError.NoError;
		byte[] ApplicationFile;
		byte[] BootLoaderFile;
        /// <summary>
        /// Service answer; null is handled as "nothing to update" in PerformUpdate.
        /// </summary>
        mobiledev.pelvavan.com.DongleUpdate needupdate;
		UpdateACK DongleCurrentAckStatus = UpdateACK.NoErrors;
		/// <summary>
		/// Cleared by StatRequest and set by a category 6 reply carrying byte 2, so it tells
		/// whether the last status request was answered.
		/// </summary>
		bool DongleCurrentAckStatusUpdated = false;

		byte[] packet2 = new byte[2];
		byte[] packet3 = new byte[3];

		/// <summary>
		/// Payload bytes per data packet; the same constant is also used as a 200 ms pause between
		/// steps.
		/// </summary>
		const int PACKET_SIZE = 200;

		const bool CHECK_FOR_UP_ACK = true;
		const bool CHECK_FOR_UP_ERR = true;

		/// <summary>
		/// Cleared before each send that expects a reply and set by the receive handlers;
		/// ACKBlocker spins on it.
		/// </summary>
		bool ackReceived = false;
		int ackTimer = 0;
   
        /// <summary>
        /// The file's creation time records the last successful service check; with a one-second
        /// span, nearly every run asks the service again.
        /// </summary>
        string DongleUpdateCheckTimestampFile;
		string UpdateFileName = "DongleUpdateCheck.txt";
		TimeSpan UpdateCheckTimespan = new TimeSpan(0, 0, 0, 1);

		private object _updateRunning;
		/// <summary>
		/// The flag keeps Update from starting a second worker while one runs; the lock serializes
		/// any that do start.
		/// </summary>
		private bool _updateRunningFlag;
		/// <summary>
		/// Set when a pass gives up after repeated missing ACKs, so UpdateWorker retries the image
		/// once.
		/// </summary>
		bool DongleUpdateSecondAttempt = false;

		public TALDANOUpdateSequence(APRMIWrapper mi, Activity parent)
		{
			Interface = mi;
			Parent = parent;
			_updateRunning = new object();
			_updateRunningFlag = false;
		}

		private void CheckForUpdate ( int appVersion, int blVersion, int hwVersion)
		{
			Log.Error ("TALDANOUpdateSequence", "Checking for update");
			// A missing file is treated as a check made exactly one span ago.
			DongleUpdateCheckTimestampFile = System.IO.Path.Combine (StorageHelper.GetApplicationPath (), UpdateFileName);

			DateTime lastUpdateCheckTime;
			if (!System.IO.File.Exists (DongleUpdateCheckTimestampFile))
				lastUpdateCheckTime = System.DateTime.Now - UpdateCheckTimespan;
			else
				lastUpdateCheckTime = System.IO.File.GetCreationTime (DongleUpdateCheckTimestampFile);

			// run check if longer than timeout since last check or if we cannot read out version
			if ( (System.DateTime.Now - lastUpdateCheckTime > UpdateCheckTimespan) || (appVersion == 0) || (blVersion == 0) 
				|| DongleCurrentAckStatus == UpdateACK.BLAwaitingInit || DongleCurrentAckStatus == UpdateACK.BLAwaitingData) {
				if (DongleCurrentAckStatus == UpdateACK.BLAwaitingData || DongleCurrentAckStatus == UpdateACK.BLAwaitingInit) appVersion = 0; //normal app is not running
              mobiledev.pelvavan.com.ValdeNo service = new mobiledev.pelvavan.com.ValdeNo();
                mobiledev.pelvavan.com.DongleVersionData data = new mobiledev.pelvavan.com.DongleVersionData();
				data.AppVersion = appVersion;
				data.BootLoaderVersion = blVersion;
				data.HWVersion = hwVersion;

                AsyncCallback callback = new AsyncCallback(UpdateCallback);
				// The proxy travels as AsyncState so UpdateCallback can call EndCheckDongleUpdate
				// on the same instance.
				service.BeginCheckDongleUpdate(data, callback, service);
				return;
			} else {
				Log.Error ("TALDANOUpdateSequence", "Update not needed");
				Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
				EndSequence ();
			}
		}

        /// <summary>
        /// Any failure here, network or service, ends the sequence with RESULT_OK, so an
        /// unreachable server never blocks the device. On success the file is deleted before being
        /// recreated, so its creation time becomes now rather than the first check's.
        /// </summary>
        public void UpdateCallback (IAsyncResult result)
        {
            mobiledev.pelvavan.com.ValdeNo prox = result.AsyncState as mobiledev.pelvavan.com.ValdeNo;

            try {
                needupdate = prox.EndCheckDongleUpdate(result);
				_updErr = UpdateError.NoError;

				if (System.IO.File.Exists(DongleUpdateCheckTimestampFile))
					System.IO.File.Delete(DongleUpdateCheckTimestampFile);
				System.IO.File.Create (DongleUpdateCheckTimestampFile).Close ();

				PerformUpdate();
            }
            catch (Exception ex)
            {
				Log.Error ("TALDANOUpdateSequence", "Connection error");
				_updStatus = UpdateStatus.NotUpdating;
				Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
				EndSequence ();
            }
        }

        /// <summary>
        /// Returns at most 2097152 bytes (2 MiB); a shorter body gives a shorter array and an empty
        /// body an empty one, which Update treats as nothing to flash.
        /// </summary>
        private byte[] DownloadData(string url)
        {
			Log.Error ("TALDANOUpdateSequence", "Downloading data from: "+url);

            WebRequest req = WebRequest.Create(url);
            using (WebResponse response = req.GetResponse())
            using(BinaryReader reader = new BinaryReader(response.GetResponseStream()))
            {
                return reader.ReadBytes(2097152);
            }
        }

		private void PerformUpdate()
		{
			Log.Error ("TALDANOUpdateSequence", "Performing update");
			if (needupdate == null) {
				_updStatus = UpdateStatus.NotUpdating;
				Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
				EndSequence ();
				return;
			}

			if (!needupdate.AppAvailable && !needupdate.BootLoaderAvailable) {
				Log.Error ("TALDANOUpdateSequence", "Latest version");
				_updStatus = UpdateStatus.NotUpdating;
				Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
				EndSequence ();
				return;
			}

			if (needupdate.BootLoaderAvailable || needupdate.AppAvailable) {
				// The dialog must be built on the UI thread. Either button that accepts starts
				// Update on a new thread, so the UI thread never blocks on the device.
				Parent.RunOnUiThread (new Action (() => {
					AlertDialog alert = new AlertDialog.Builder(Parent).Create();
					alert.SetTitle ("Hardware update");
					alert.SetCancelable (false);

					// When neither image is marked required the user may decline; otherwise only
					// OK is offered.
					if (!needupdate.BootLoaderRequired && !needupdate.AppRequired) {
						alert.SetMessage ("There is an update for your hardware. Do you wish to perform an update?");
						alert.SetButton ("Yes", (s, ev) => {
							progressDialog = ProgressDialog.Show(Parent, "Please wait", "Updating hardware", true);
							new Thread(new ThreadStart(delegate
							{
								Update();
							})).Start();
						});

						alert.SetButton2 ("No", (s, ev) => {
							Log.Error ("TALDANOUpdateSequence", "Update refused");
							// A refusal counts as finished, so the sequence reports OK.
							_updStatus = UpdateStatus.AppFinished;
							Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
							EndSequence ();
						});
					} else {
						alert.SetMessage ("There is a required update for your hardware. Tap OK to update.");
						alert.SetButton ("OK", (s, ev) => {
							progressDialog = ProgressDialog.Show(Parent, "Please wait", "Updating hardware", true);
							new Thread(new ThreadStart(delegate
							{
								Update();
							})).Start();
						});
					}
					alert.Show ();
				}));
				return;
			}

			Log.Error ("TALDANOUpdateSequence", "Up to date");
			_updStatus = UpdateStatus.AppFinished;
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
			EndSequence ();
		}

		/// <summary>
		/// Flashes the bootloader first, when offered, and waits up to 10 s for its end ACK. The
		/// app phase then downloads its image, switches the dongle into bootloader mode, confirms
		/// the mode by polling, and flashes. The final result is OK only when _updStatus ends as
		/// AppFinished.
		/// </summary>
		void Update()
		{
			if (_updateRunningFlag == false) {
				_updateRunningFlag = true;

				Thread thread = new Thread (delegate() {
					lock (_updateRunning) { // prevent multiple firmware updates at the same time

						Thread.Sleep (PACKET_SIZE);

						if (needupdate.BootLoaderAvailable) {

				try {
					Parent.RunOnUiThread (new Action (() => {
						progressDialog.SetMessage ("Downloading bootloader");
					}));

					BootLoaderFile = DownloadData (needupdate.BootLoaderData);
				} catch {
					EndUpdate (false, "Error Downloading Update");
					_updateRunningFlag = false;
					return;
				}

				// An empty bootloader download skips flashing and leaves _updStatus unchanged.
				if (BootLoaderFile.Length == 0) {
				} else {
					Parent.RunOnUiThread (new Action (() => {
						progressDialog.SetMessage ("Updating hardware");
					}));
					UpdateWorker (UpdateAreas.Bootloader, (uint)needupdate.BootLoaderCRC, (ushort)needupdate.BootLoaderNewVersion, BootLoaderFile);
				}
			} else {
						_updStatus = UpdateStatus.BootLoaderFinished;
			}


					Thread.Sleep (PACKET_SIZE);

						if (Cancelled) return;

						if (needupdate.BootLoaderAvailable)
				ACKBlocker (10000, true);


			if (needupdate.AppAvailable) {
				// The app phase proceeds only once the bootloader phase reached a finish state;
				// any other status takes the else branch below.
				if (_updStatus == UpdateStatus.BootLoaderFinishRequested || _updStatus == UpdateStatus.BootLoaderFinished) {

								try {
									Parent.RunOnUiThread (new Action (() => {
										progressDialog.SetMessage ("Downloading data");
									}));

									ApplicationFile = DownloadData (needupdate.AppData);
								} catch {
									EndUpdate (false, "Error Downloading Update");
									_updateRunningFlag = false;
									return;
								}

									if (Cancelled) return;
									
					Parent.RunOnUiThread(new Action(()=>{
						progressDialog.SetMessage("Rebooting hardware");
					}));

					_updStatus = UpdateStatus.AppPrepared;
					// Sends the switch-to-bootloader command; the app image can only be received
					// while the bootloader is running.
					SwitchMode (UpdateAreas.Bootloader);

					Thread.Sleep (PACKET_SIZE);

					// Up to 30 status requests 100 ms apart, about 3 s, stopping early once the
					// dongle reports a bootloader awaiting state.
					for(int tmr = 30; tmr > 0; tmr--) {
						StatRequest(false);
						Thread.Sleep (100);

						if(ackReceived == true && (DongleCurrentAckStatus == UpdateACK.BLAwaitingData || DongleCurrentAckStatus == UpdateACK.BLAwaitingInit)) { // keep polling until a sensible value is returned
							break;
						}
					}

					// An unset update flag means the last status request got no reply with a
					// status byte, even if an earlier ACK set ackReceived.
					if(ackReceived == false || DongleCurrentAckStatusUpdated == false) {
						ErrorEnd(UpdateAreas.App, "Unable to switch to bootloader, ACK not received");
						_updateRunningFlag = false;
						return;
					}

					if(DongleCurrentAckStatus != UpdateACK.BLAwaitingData && DongleCurrentAckStatus != UpdateACK.BLAwaitingInit) {
						ErrorEnd(UpdateAreas.App, "Unable to switch to bootloader, wrong mode");
						_updateRunningFlag = false;
						return;
					}

								if (ApplicationFile.Length == 0) {
								} else {
									Parent.RunOnUiThread(new Action(()=>{
										progressDialog.SetMessage("Updating hardware");
									}));
									UpdateWorker (UpdateAreas.App, (uint)needupdate.AppCRC, (ushort)needupdate.AppNewVersion, ApplicationFile);
								}
			} else {
								_updStatus = UpdateStatus.AppFinished;
				}
			} else {
				_updStatus = UpdateStatus.AppFinished;
			}

			_updateRunningFlag = false;

						if(needupdate.AppAvailable)
				ACKBlocker(10000, true);

						if (Cancelled) return;

						Log.Error("UPDATE", "OK");
						Output.Result = (_updStatus == UpdateStatus.AppFinished) ? APRMISequenceResult.SequenceResult.RESULT_OK : APRMISequenceResult.SequenceResult.RESULT_FAIL;
						EndSequence();
					}
		});

				thread.Start ();

			}
		}

		/// <summary>
		/// Runs one flashing pass; if it gave up on ACKs, restores the starting status and, after
		/// 500 ms, runs one more. The flag is reset only here, so a second give-up in the retry
		/// ends with the replug message instead of another retry.
		/// </summary>
		void UpdateWorker(UpdateAreas area, uint imageCRC, ushort imageVersion, byte[] imageData)
		{
			DongleUpdateSecondAttempt = false;

			UpdateStatus initialUpdStatus = _updStatus;

			UpdateWorkerInside (area, imageCRC, imageVersion, imageData);

			if (DongleUpdateSecondAttempt == true) {
				_updStatus = initialUpdStatus;
				Thread.Sleep (500);

				UpdateWorkerInside (area, imageCRC, imageVersion, imageData);
			}
		}

		void UpdateWorkerInside(UpdateAreas area, uint imageCRC, ushort imageVersion, byte[] imageData)
		{
			int AckCount = 0;
			switch (area) {
			case UpdateAreas.Bootloader:
				_updStatus = UpdateStatus.BootLoaderFlashing;
				break;
			case UpdateAreas.App:
				_updStatus = UpdateStatus.AppFlashing;
				break;
			}
			ShowProgress ();

			uint imageSize = (uint)imageData.Length;
			// Init packet, 13 bytes: E5 00, area, image size (4 bytes LE), CRC (4 bytes LE),
			// version (2 bytes LE).
			byte[] sendPacket = new byte[13];
			// fill InitPacket
			sendPacket [0] = 0xE5;
			sendPacket [1] = 0x00;
			sendPacket [2] = (byte)area;
			WelteLin.ConvHlp.InsertIntoArray (ref sendPacket, imageSize, 3);
			WelteLin.ConvHlp.InsertIntoArray (ref sendPacket, imageCRC, 7);
			WelteLin.ConvHlp.InsertIntoArray (ref sendPacket, imageVersion, 11);

			Interface.SendData (sendPacket);

			Thread.Sleep (PACKET_SIZE);

			// Example: a 1050-byte image gives 5 full packets (0..4) and a 50-byte tail sent as
			// packet 5.
			uint NumPacket = imageSize / PACKET_SIZE;

			int cpt = 0;
			int lastPacket = -1;

			// Data packet: E5 01, 16-bit packet index low byte first, then 200 payload bytes.
			sendPacket = new byte[204];

			sendPacket [0] = 0xE5;
			sendPacket [1] = 0x01;

			for (cpt = 0; cpt < NumPacket; cpt++) {
				// _updErr is set by ProcessResponseE5Err on the receive thread; checking it before
				// each packet stops streaming after a dongle error.
				if (_updErr != UpdateError.NoError) {
					ErrorEnd (area, "");
					return;
				}

				sendPacket [2] = (byte)cpt;
				sendPacket [3] = (byte)(cpt >> 8);
				lastPacket = cpt;

				for (int i = 0; i < PACKET_SIZE; i++) {
					sendPacket [4 + i] = imageData [cpt * PACKET_SIZE + i];
				}

				ackReceived = false;
				Interface.SendData (sendPacket);

				UpdateProgress (cpt / (float)NumPacket);
				Thread.Sleep (50);

				// ACK checkpoint after every tenth packet (indexes 9, 19, ...). On a miss, cpt -=
				// 10 and the loop increment resend the whole block, e.g. 19 → 9 → 10, so packets
				// 10..19 go again. Two resends are allowed per checkpoint; the third miss ends the
				// pass.
				if (cpt > 0 && cpt % 10 == 9) {
					Log.Error("TALDANOUpdateSequence", "Packet "+cpt.ToString()+" sent");
					ACKBlocker (2000, false);

					if (ackReceived == false) {
						if(AckCount < 2) { // if no ack received then resend packet details
							cpt -= 10;
							AckCount += 1;
						} else {
							if (DongleUpdateSecondAttempt == true) {
								ErrorEnd (area, "Please unplug and then replug the dongle and try again");
								return;
							} else {
								DongleUpdateSecondAttempt = true;
								// Leaves without the end packet; UpdateWorker makes the retry.
								return;
							}
						}
					} else {
						AckCount = 0;
					}
				}
			}

			// The tail packet follows the last full one: with NumPacket 0, lastPacket stays -1 and
			// the tail is packet 0. Its ACK is awaited only when its index ends in 9.
			uint RestOfPacket = imageSize % PACKET_SIZE;

			if (RestOfPacket != 0) {
				if (_updErr != UpdateError.NoError) {
					ErrorEnd (area, "");
					return;
				}

				sendPacket = new byte[RestOfPacket + 4];
				sendPacket [0] = 0xE5;
				sendPacket [1] = 0x01;
				sendPacket [2] = (byte)(lastPacket+1);
				sendPacket [3] = (byte)(lastPacket+1 >> 8);

				for (int i = 0; i < RestOfPacket; i++) {
					sendPacket [4 + i] = imageData [(lastPacket+1) * PACKET_SIZE + i];
				}

				ackReceived = false;
				Interface.SendData (sendPacket);

				if ((lastPacket+1) % 10 == 9)
					ACKBlocker (5000, true);
			}

			// Marks the phase as finish-requested before EndUpdate, so the end reply is routed to
			// the Finished or Failed transition.
			switch (area) {
			case UpdateAreas.Bootloader:
				_updStatus = UpdateStatus.BootLoaderFinishRequested;
				EndUpdate (true, "");
				break;
			case UpdateAreas.App:
				_updStatus = UpdateStatus.AppFinishRequested;
				EndUpdate (true, "");
				break;
			}
			HideProgress ();
		}

		void SwitchMode(UpdateAreas area)
		{	
			byte[] sendPacket = new byte[3];

			sendPacket [0] = 0xE5;
			sendPacket [1] = 0x04;
			// 0x20 selects bootloader mode, 0x21 app mode.
			sendPacket [2] = (area == UpdateAreas.Bootloader) ? (byte)0x20 : (byte)0x21;

			Interface.SendData (sendPacket);
		}

		/// <summary>
		/// Sends E5 03; the reply arrives later through ProcessResponseE5.
		/// </summary>
		void StatRequest(bool Wait)
		{
			DongleCurrentAckStatusUpdated = false;

			byte[] sendPacket = new byte[2];

			sendPacket [0] = 0xE5;
			sendPacket [1] = 0x03;

			Interface.SendData (sendPacket);
			if (Wait == true)
				ACKBlocker (5000, false);
		}

		/// <summary>
		/// Polls ackReceived every 100 ms until set or until timeout ms pass (10000 gives 100
		/// polls), then returns either way. It returns at once if the flag is already set, so
		/// callers clear it before sending and re-check it afterwards.
		/// </summary>
		void ACKBlocker(int timeout, bool popup)
		{
			ackTimer = 0;
			while (ackReceived == false) {
				Thread.Sleep (100);
				ackTimer += 100;
				if (ackTimer >= timeout) {
					if (popup == true)
						DisplayPopup ("UP_ACK", "Update timed out");
					return;
				}
			}
		}

		void ErrorEnd(UpdateAreas area, string ErrorDesc)
		{
			// Maps the area to its failed status before the end packet is sent.
			_updStatus = (area == UpdateAreas.Bootloader) ? UpdateStatus.BootloaderFailed : UpdateStatus.AppFailed;
			EndUpdate (false, ErrorDesc);
		}

		/// <summary>
		/// Always sends the end packet E5 02. With a message, it also shows the error and deletes
		/// the timestamp file, so the next run asks the service again, then ends with RESULT_FAIL.
		/// WaitForAck adds a wait of up to 10 s for the end reply.
		/// </summary>
		void EndUpdate(bool WaitForAck,  string ErrorMessage)
		{
			byte[] sendPacket = new byte[2];

			sendPacket [0] = 0xE5;
			sendPacket [1] = 0x02;

			ackReceived = false;
			Interface.SendData (sendPacket);

			if (ErrorMessage.Length > 0 && !Cancelled) { // a sequence already ended is not ended again
				Parent.RunOnUiThread (new Action (() => {
					progressDialog.Hide ();
					DisplayPopup ("Error", ErrorMessage);
				}));

				if (System.IO.File.Exists(DongleUpdateCheckTimestampFile))
					System.IO.File.Delete(DongleUpdateCheckTimestampFile);

				Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
				EndSequence ();

			}

			if(WaitForAck)
				ACKBlocker (10000, true);
		}
			
		public void DisplayPopup(string header, string message) 
		{
			Log.Error (header, message);

			new TALDANOAlertDialog(header, message, Parent);
		}

		private void UpdateProgress(float Percentage)
		{
		}

		private void ShowProgress()
		{
			UpdateProgress (0);
		}

		private void HideProgress()
		{
		}

		/// <summary>
		/// Handles frames starting with 0xE5 whose byte 1 is 5: byte 2 is cast to UpdateError. The
		/// handler only acts while flashing or after a finish request. Setting ackReceived releases
		/// a blocked ACKBlocker, and _updErr stops the packet loop.
		/// </summary>
		private void ProcessResponseE5Err(byte[] response)
		{
			byte category = response [1]; 

			if (category == 5) { // Error stage

				switch (_updStatus) {
				case UpdateStatus.BootLoaderFlashing:
				case UpdateStatus.AppFlashing: 
					_updErr = (UpdateError)response [2];
					_updStatus = UpdateStatus.NotUpdating;
					ackReceived = true;
					DisplayPopup ("UP_ERR", "Error received with code " + _updErr.ToString ());
					Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
					EndSequence ();
					break;
				case UpdateStatus.BootLoaderFinishRequested:
				case UpdateStatus.BootLoaderFinished:
				case UpdateStatus.AppFinishRequested:
				case UpdateStatus.AppFinished:
					_updErr = (UpdateError)response [2];
					_updStatus = UpdateStatus.NotUpdating;
					ackReceived = true;
					DisplayPopup ("UP_ERR", "Error received after End with code " + _updErr.ToString ());
					Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
					EndSequence ();
					break;
				default: 
					break;
				}
			}
		}

		/// <summary>
		/// Handles frames starting with 0x05 whose byte 1 is 6; byte 2 is the ACK status, recorded
		/// in DongleCurrentAckStatus.
		/// </summary>
		private void ProcessResponseE5(byte[] response)
		{
			byte category = response [1];

			if (category == 6) { // Response stage		
				if (response.Length > 2) {
					DongleCurrentAckStatus = (UpdateACK)response [2];
					DongleCurrentAckStatusUpdated = true;
				}
				switch(_updStatus) {
				case UpdateStatus.WaitingForVersion:
					// Moving past WaitingForVersion first means later status replies do not
					// trigger a second check.
					_updStatus = UpdateStatus.BootLoaderPrepared;

					byte bootmode = response [5];
					// Versions are 16-bit little-endian: bytes 06 01 give 0x0106 = 262. The calls
					// pass maVersion, blVersion and bootmode as CheckForUpdate's app, bootloader
					// and hardware versions, on this receive thread.
					ushort blVersion = (ushort)(response [6] | (ushort)(response [7] << 8));
					ushort maVersion = (ushort)(response [8] | (ushort)(response [9] << 8));

					CheckForUpdate(maVersion, blVersion, bootmode);

					Log.Error ("TALDANOUpdateSequence", "HW Version Ack received: blver=" + blVersion.ToString () + ", maver=" + maVersion.ToString ());
					break;
				case UpdateStatus.BootLoaderFlashing:
				case UpdateStatus.AppFlashing: 
					if ((UpdateACK)response [2] == UpdateACK.NoErrors) {
						// Bytes 3 and 4 echo the acknowledged packet index, low byte first.
						Log.Error ("TALDANOUpdateSequence", "Ack received for packet " + (response[3] | (response[4] << 8)).ToString());
						ackReceived = true;
					}
					break;
				case UpdateStatus.BootLoaderFinishRequested:
					// Any reply here releases the wait; only UpdateComplete marks success.
					if ((UpdateACK)response [2] == UpdateACK.UpdateComplete) {
						_updStatus = UpdateStatus.BootLoaderFinished;
						ackReceived = true;
					} else {
						_updStatus = UpdateStatus.BootloaderFailed;
						ackReceived = true;
					}
					break;
				case UpdateStatus.AppFinishRequested:
					if ((UpdateACK)response [2] == UpdateACK.UpdateComplete) {
						_updStatus = UpdateStatus.AppFinished;
						ackReceived = true;
					} else {
						_updStatus = UpdateStatus.AppFailed;
						ackReceived = true;
					}
					break;
				// In these states a reply only releases a pending wait.
				case UpdateStatus.BootLoaderFinished:
				case UpdateStatus.BootLoaderPrepared:
				case UpdateStatus.AppPrepared:	
				case UpdateStatus.AppFinished:
					ackReceived = true;
					break;
				default:
					break;
				}
			}
		}

			static string ByteArrayToString(byte[] ba)
			{
				// Hyphen-separated hex, e.g. E5-01-00.
				return System.BitConverter.ToString(ba);
			}

		public void SetDeviceData(string device)
		{
			Device = device;
		}

		#region APRMISequenceInterface implementation
		public void onConnection()
		{
			Log.Error ("TALDANOUpdateSequence", "Connecting");
		}
		public void onConnectionFailed()
		{
			Log.Error ("TALDANOUpdateSequence", "Connection failed");

			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence ();
		}
		public void onConnected()
		{
			Log.Error ("TALDANOUpdateSequence", "Connected");
		}
		public void onConnectionLost()
		{
			Log.Error ("TALDANOUpdateSequence", "Connection Lost");
			// A lost link reports RESULT_LOST rather than RESULT_FAIL.
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_LOST;
			EndSequence ();
		}
		public void onDataSent(byte[] data)
		{
			Log.Error ("TALDANOUpdateSequence", "Packet sent: " + ByteArrayToString (data));
		}
		public void onDataReceived(byte[] data)
		{
			Log.Error ("TALDANOUpdateSequence", "Packet received: "+ByteArrayToString(data));
			// Dispatches on the first byte: 0xE5 frames carry errors, 0x05 frames carry status and
			// ACKs.
			if (data [0] == 0xE5) {
				ProcessResponseE5Err (data);
			}
			if (data [0] == 0x05) {
				ProcessResponseE5 (data);
			}
		}
		public void onDataTimeOut()
		{
			Log.Error ("TALDANOUpdateSequence", "Request timeout");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence ();
		}
		#endregion

		#region APRMISequence implementation
		public void StartSequence()
		{
			// Status must be set before the request, so the reply is parsed as version data.
			_updStatus = UpdateStatus.WaitingForVersion;
			StatRequest (false);

		}
		public void EndSequence()
		{
			// Set before anything else, so the worker thread and EndUpdate see the sequence as
			// ended.
			Cancelled = true;

			// Dialogs can only be touched on the UI thread; the field is nulled after hiding.
			Parent.RunOnUiThread(new Action(()=>{
				if(progressDialog != null) {
					progressDialog.Hide();
					progressDialog=null;
				}
			}));

			Interface.EndSequence ();
			if (onSequenceComplete != null)
				onSequenceComplete (Output);
		}
		#endregion
	}
}
