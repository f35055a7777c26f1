using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using WelteLin.mobiledev.pelvavan.com;

namespace WelteLin
{
	/// <summary>
	/// EMCS tab: the car's ECU programs with the current one marked, and the security state. The
	/// programs come from the web service by VIN and are kept in the database.
	/// </summary>
	public class EMCSTabFragment : TabContentFragment
	{
		MainActivity ma;
		APRMIWrapper mi;
		View fragView;
		OverscrollListView lv;
		TextView status;
		TextView security;

		public LoggingDatabase db = new LoggingDatabase();
		List<DBProgram> programs = new List<DBProgram>();

		/// <summary>
		/// From the web service's answer for this car, kept in a file beside the database so it
		/// outlives the app like the programs do; false until it has been fetched.
		/// </summary>
		bool SecurityInstalled = false;

		/// <summary>
		/// Set by MainActivity while this tab is the one showing.
		/// </summary>
		public bool Selected = false;

		public override event Action<OverscrollListView> ListReady;
		public override event Action ReloadFinished;

		/// <summary>
		/// mi is null when MainActivity creates the tab; SetUpEMCS hands over the wrapper once EMCS
		/// starts.
		/// </summary>
		public EMCSTabFragment(string text, APRMIWrapper wrapper, MainActivity parent) : base(text, parent)
		{
			mi = wrapper;
			ma = parent;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			RetainInstance = true;
			fragView = inflater.Inflate(Resource.Layout.EMCSTabContent, container, false);

			lv = fragView.FindViewById<OverscrollListView>(Resource.Id.emcslist);
			status = fragView.FindViewById<TextView>(Resource.Id.txtEMCSStatus);
			security = fragView.FindViewById<TextView>(Resource.Id.txtSecurity);

			if (ListReady != null)
				ListReady(lv);

			lv.ItemClick += (sender, e) =>
			{
				mi.EMCS.SwitchProgram(programs[e.Position].Position);
			};

			UpdateUI();

			return fragView;
		}

		static string SecurityPath(string vin)
		{
			return Path.Combine(StorageHelper.GetApplicationPath(), "emcs." + vin + ".security");
		}

		/// <summary>
		/// Runs on a background thread (APRMIWrapper.StartEMCS). The programs are fetched only when
		/// the database has none for this VIN, or the car's kept security flag is missing.
		/// </summary>
		public void SetUpEMCS(APRMIWrapper wrapper)
		{
			mi = wrapper;
			programs = db.GetPrograms(ma.VIN);
			if (programs.Count == 0 || !File.Exists(SecurityPath(ma.VIN)))
			{
				new Thread(new ThreadStart(() =>
				{
					LoadPrograms();
				})).Start();
			}
			else
			{
				SecurityInstalled = File.ReadAllText(SecurityPath(ma.VIN)) == bool.TrueString;
				UpdateUI();
			}
		}

		public override void Reload()
		{
			new Thread(new ThreadStart(() =>
			{
				if (ma.VIN != null)
					LoadPrograms();
				ma.RunOnUiThread(() =>
				{
					if (ReloadFinished != null)
						ReloadFinished();
				});
			})).Start();
		}

		/// <summary>
		/// Fetches the car's programs and replaces the stored ones; a failed fetch keeps them.
		/// </summary>
		void LoadPrograms()
		{
			string vin = ma.VIN;
			CarFlash car;
			try
			{
				ValdeNo aprm = new ValdeNo();
				car = aprm.LookupVIN(vin);
			}
			catch (Exception e)
			{
				Log.Error("EMCSTabFragment", e.Message);
				ma.RunOnUiThread(() =>
				{
					new TALDANOAlertDialog("Connection error", "Please check your Internet connection and try again", ma);
				});
				return;
			}

			db.ClearPrograms();
			foreach (EcuProgram prg in car.Programs)
			{
				db.InsertProgram(new DBProgram() { VIN = vin, Name = prg.ProgramName, Position = prg.ProgramPosition, ProgramType = Convert.ToInt32(prg.ProgramType) });
			}
			SecurityInstalled = car.SecurityInstalled;
			File.WriteAllText(SecurityPath(vin), SecurityInstalled.ToString());
			programs = db.GetPrograms(vin);

			if (mi != null && mi.EMCS != null)
				mi.EMCS.UpdateReadouts();
			UpdateUI();
		}

		/// <summary>
		/// The name of the program at the ECU position, or null when the car's programs do not
		/// hold it.
		/// </summary>
		public string GetProgramName(int position)
		{
			foreach (DBProgram prg in programs)
			{
				if (prg.Position == position)
					return prg.Name;
			}
			return null;
		}

		/// <summary>
		/// Until the ECU has reported its current program the tab says no dongle is connected.
		/// </summary>
		public void UpdateUI()
		{
			if (fragView == null)
				return;
			ma.RunOnUiThread(() =>
			{
				if (mi == null || mi.EMCS == null || mi.EMCS.CurrentProgram < 0)
				{
					status.Text = "No dongle connected";
					status.Visibility = ViewStates.Visible;
					security.Visibility = ViewStates.Gone;
					lv.Adapter = new ProgramListAdapter(Activity, new List<DBProgram>(), -1);
				}
				else
				{
					status.Visibility = ViewStates.Gone;
					if (!SecurityInstalled)
						security.Text = "Security not installed";
					else if (mi.EMCS.Security == 1)
						security.Text = "Security: ON";
					else if (mi.EMCS.Security == 0)
						security.Text = "Security: OFF";
					else
						security.Text = "";
					security.Visibility = ViewStates.Visible;
					lv.Adapter = new ProgramListAdapter(Activity, programs, mi.EMCS.CurrentProgram);
				}
			});
		}

		/// <summary>
		/// The action bar's security button: toggles security when the car has it installed.
		/// </summary>
		public void SecurityTapped()
		{
			if (mi == null || mi.EMCS == null || !mi.IsConnected())
			{
				new TALDANOAlertDialog("Dongle not connected", "Please connect your device to dongle to change security", ma);
			}
			else if (!SecurityInstalled)
			{
				new TALDANOAlertDialog("Security", "Security is not installed on this car", ma);
			}
			else
			{
				mi.EMCS.SetSecurity(mi.EMCS.Security != 1);
			}
		}

		class ProgramListAdapter : BaseAdapter<DBProgram>
		{
			List<DBProgram> items;
			Activity context;
			int current;

			public ProgramListAdapter(Activity context, List<DBProgram> items, int current)
			{
				this.context = context;
				this.items = items;
				this.current = current;
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override DBProgram this[int position]
			{
				get { return items[position]; }
			}

			public override int Count
			{
				get { return items.Count; }
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				View view = convertView;
				if (view == null)
					view = context.LayoutInflater.Inflate(Resource.Layout.EMCSItem, null);

				view.FindViewById<TextView>(Resource.Id.caption).Text = items[position].Name;
				view.FindViewById<TextView>(Resource.Id.txtCurrent).Visibility = (items[position].Position == current) ? ViewStates.Visible : ViewStates.Gone;

				return view;
			}
		}
	}
}
