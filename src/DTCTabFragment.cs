using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using WelteLin.mobiledev.pelvavan.com;

namespace WelteLin
{
	/// <summary>
	/// Fault codes tab: the codes last read from the car with their definitions, and a button that
	/// clears them. Definitions come from the web service and are kept in a file in the app folder.
	/// </summary>
	public class DTCTabFragment : TabContentFragment
	{
		MainActivity ma;
		View fragView;
		ListView lv;
		TextView status;
		Button clear;

		/// <summary>
		/// Null until the codes have been read once; an empty list means the car has no faults.
		/// </summary>
		List<DiagnosticTroubleCode> codes;
		ECUDTC[] defs;

		public override event Action ReloadFinished;

		public DTCTabFragment(string text, MainActivity parent) : base(text, parent)
		{
			ma = parent;
		}

		string DefsPath
		{
			get { return Path.Combine(StorageHelper.GetApplicationPath(), "dtcdefs.xml"); }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			RetainInstance = true;
			fragView = inflater.Inflate(Resource.Layout.DTCTabContent, container, false);

			lv = fragView.FindViewById<ListView>(Resource.Id.dtcList);
			status = fragView.FindViewById<TextView>(Resource.Id.txtDTCStatus);
			clear = fragView.FindViewById<Button>(Resource.Id.btnClearDTC);

			lv.ItemClick += (sender, e) =>
			{
				DiagnosticTroubleCode dtc = codes[e.Position];
				ECUDTC def = FindDef(dtc);
				if (def != null)
					new TALDANOAlertDialog(def.PCode, def.Meaning + System.Environment.NewLine + System.Environment.NewLine + def.Diagnostic, Activity);
				else
					new TALDANOAlertDialog(HexCode(dtc), "Unknown fault code", Activity);
			};

			clear.Click += (sender, e) =>
			{
				var alert = new Android.App.AlertDialog.Builder(Activity).Create();
				alert.SetTitle("Fault codes");
				alert.SetMessage("Do you want to clear the fault codes?");
				alert.SetButton("Yes", (s, ev) => {
					ma.ClearDTC();
				});
				alert.SetButton2("No", (s, ev) => {
					//close dialog
				});
				alert.Show();
			};

			ShowCodes();

			return fragView;
		}

		/// <summary>
		/// Called by MainActivity after each read, from whichever thread finished it.
		/// </summary>
		public void LoadDTC(List<DiagnosticTroubleCode> list)
		{
			codes = list;
			ShowCodes();
		}

		/// <summary>
		/// The definitions are fetched only when none are kept yet; the refresh button fetches them
		/// again.
		/// </summary>
		public void CheckDTCUpdates()
		{
			if (!File.Exists(DefsPath))
			{
				ReloadDefs();
			}
			else
			{
				LoadDefs();
				ShowCodes();
			}
		}

		/// <summary>
		/// Fetches the definitions on a background thread. A failed fetch keeps the ones held before.
		/// </summary>
		public void ReloadDefs()
		{
			new Thread(new ThreadStart(() =>
			{
				try
				{
					ValdeNo aprm = new ValdeNo();
					ECUDTC[] list = aprm.DtcList();
					using (FileStream fs = File.Create(DefsPath))
					{
						new XmlSerializer(typeof(ECUDTC[])).Serialize(fs, list);
					}
					defs = list;
				}
				catch (Exception e)
				{
					Log.Error("DTCTabFragment", e.Message);
					if (defs == null)
						LoadDefs();
					ma.RunOnUiThread(() =>
					{
						new TALDANOAlertDialog("Connection error", "Please check your Internet connection and try again", ma);
					});
				}
				ShowCodes();
				ma.RunOnUiThread(() =>
				{
					if (ReloadFinished != null)
						ReloadFinished();
				});
			})).Start();
		}

		void LoadDefs()
		{
			if (File.Exists(DefsPath))
			{
				using (FileStream fs = File.OpenRead(DefsPath))
				{
					defs = (ECUDTC[])new XmlSerializer(typeof(ECUDTC[])).Deserialize(fs);
				}
			}
		}

		ECUDTC FindDef(DiagnosticTroubleCode dtc)
		{
			if (defs == null)
				return null;
			foreach (ECUDTC def in defs)
			{
				if ((uint)def.PCode_Numeric == dtc.Code && def.Protocol == (int)dtc.Protocol)
					return def;
			}
			return null;
		}

		static string HexCode(DiagnosticTroubleCode dtc)
		{
			return "0x" + dtc.Code.ToString("X4");
		}

		/// <summary>
		/// Does nothing before the view exists; OnCreateView shows the codes held by then.
		/// </summary>
		void ShowCodes()
		{
			if (fragView == null)
				return;
			ma.RunOnUiThread(() =>
			{
				if (codes == null || codes.Count == 0)
				{
					status.Text = (codes == null) ? "Fault codes not read yet" : "No faults";
					status.Visibility = ViewStates.Visible;
				}
				else
				{
					status.Visibility = ViewStates.Gone;
				}
				lv.Adapter = new DTCListAdapter(Activity, codes == null ? new List<DiagnosticTroubleCode>() : codes, this);
			});
		}

		class DTCListAdapter : BaseAdapter<DiagnosticTroubleCode>
		{
			List<DiagnosticTroubleCode> items;
			Activity context;
			DTCTabFragment tab;

			public DTCListAdapter(Activity context, List<DiagnosticTroubleCode> items, DTCTabFragment tab)
			{
				this.context = context;
				this.items = items;
				this.tab = tab;
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override DiagnosticTroubleCode this[int position]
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
					view = context.LayoutInflater.Inflate(Resource.Layout.DTCItem, null);

				ECUDTC def = tab.FindDef(items[position]);
				if (def != null)
				{
					view.FindViewById<TextView>(Resource.Id.txtPCode).Text = def.PCode;
					view.FindViewById<TextView>(Resource.Id.txtDescription).Text = def.Description;
				}
				else
				{
					view.FindViewById<TextView>(Resource.Id.txtPCode).Text = HexCode(items[position]);
					view.FindViewById<TextView>(Resource.Id.txtDescription).Text = "Unknown fault code";
				}

				return view;
			}
		}
	}
}
