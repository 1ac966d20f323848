using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using HatfMobile;
using HatfShared;
using TZMobile;
using TZShared;

namespace TZAndroid {
	public class Utils {

		public static void ButtonEffect (View button)
		{
			// Each call adds another handler, so calling twice on one button runs the effect
			// twice.
			button.Touch += Button_Touch;
		}

		private static void Button_Touch (object sender, View.TouchEventArgs e)
		{
			// The effect only tints: the touch goes on to the button, so its Click still fires.
			e.Handled = false;
			try {
				var v = (View)sender;
				// A view with no background gets a translucent white fill, so there is a drawable
				// for the colour filter to act on.
				if (v.Background == null) {
					v.SetBackgroundColor (Color.Argb (150, 255, 255, 255));
				}

				// Down tints the background. Up, Cancel and Outside clear the tint, so a press
				// dragged away does not stay highlighted.
				switch (e.Event.Action) {
				case MotionEventActions.Down:
					v.Background.SetColorFilter (Color.Argb (255, 244, 117, 33), PorterDuff.Mode.SrcAtop);
					v.Invalidate ();
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
				case MotionEventActions.Outside:
					v.Background.ClearColorFilter ();
					v.Invalidate ();
					break;
				}
			} catch {
			}
		}

		/// <summary>
		/// Presents an AlertBox on the UI
		/// </summary>
		/// <param name="context">Context used to build the AlertBox</param>
		/// <param name="message">Will be displayed as a content of the AlertBox</param>
		/// <param name="title">Will be displayed as a header of the AlertBox</param>
		/// <param name="neutralButton">Label for the 'neutral' button</param>
		/// <param name="neutralButtonClicked">Action for the 'neutral' button</param>
		/// <param name="positiveButton">Label for the 'positive' button</param>
		/// <param name="positiveButtonClicked">Action for the 'positive' button</param>
		/// <param name="negativeButton">Label for the 'negative' button</param>
		/// <param name="negativeButtonClicked">Action for the 'negative' button</param>
		/// <returns></returns>
		public static AlertDialog AlertBox (Context context, string message, string title = null, string neutralButton = null, Action<object> neutralButtonClicked = null,
			string positiveButton = null, Action<object> positiveButtonClicked = null, string negativeButton = null, Action<object> negativeButtonClicked = null)
		{
			AlertDialog.Builder dialog = new AlertDialog.Builder (context);
			// Together with the manual dismissals, this makes the dialog close only through one of
			// its buttons.
			dialog.SetCancelable (false); //Set false,user is unable to cancel it with back button

			if (title == null) {
				title = "Alert";
			}
			dialog.SetMessage (message).SetTitle (title);
			if (!string.IsNullOrWhiteSpace (positiveButton)) {
				// A null listener is passed here. The handlers are attached after Show(), so the
				// dialog closes only through the Dismiss calls below.
				dialog.SetPositiveButton (positiveButton, (EventHandler<DialogClickEventArgs>)null);
			}
			if (!string.IsNullOrWhiteSpace (negativeButton)) {
				dialog.SetNegativeButton (negativeButton, (EventHandler<DialogClickEventArgs>)null);
			}
			// Adds a neutral button when a neutral label is given, or when neither positive nor
			// negative has a label. That way the dialog always has at least one button, labelled
			// "OK" by default.
			if ((string.IsNullOrWhiteSpace (positiveButton) && string.IsNullOrWhiteSpace (negativeButton)) || !string.IsNullOrWhiteSpace (neutralButton)) {
				if (string.IsNullOrWhiteSpace (neutralButton)) {
					neutralButton = "OK";
				}
				dialog.SetNeutralButton (neutralButton, (EventHandler<DialogClickEventArgs>)null);
			}
			// Show the alert dialog to the user.
			AlertDialog dialogObject = dialog.Create ();
			dialogObject.Show ();
			// After Show() the dialog holds all three buttons; one without a label is hidden.
			Button okButton = dialogObject.GetButton ((int)DialogButtonType.Positive);
			Button cancelButton = dialogObject.GetButton ((int)DialogButtonType.Negative);
			Button moreButton = dialogObject.GetButton ((int)DialogButtonType.Neutral);
			// Each callback gets null as its argument, and the dialog is dismissed after the
			// callback runs.
			okButton.Click += delegate {
				if (positiveButtonClicked != null) {
					positiveButtonClicked.Invoke (null);
				}
				dialogObject.Dismiss ();
			};
			cancelButton.Click += (sender, args) => {
				if (negativeButtonClicked != null) {
					negativeButtonClicked.Invoke (null);
				}
				dialogObject.Dismiss ();
			};
			moreButton.Click += (sender, args) => {
				if (neutralButtonClicked != null) {
					neutralButtonClicked.Invoke (null);
				}
				dialogObject.Dismiss ();
			};
			return dialogObject;
		}

		//=================
		// STANDARD METHODS
		//-----------------

		/// <summary>
		/// Hides the currently visible keyboard UI.
		/// </summary>
		public static void HideKeyboardFrom (Context context, View view)
		{
			try {
				InputMethodManager imm = (InputMethodManager)context.GetSystemService (Context.InputMethodService);
				imm.HideSoftInputFromWindow (view.WindowToken, 0);
			} catch (Exception ex) {
				Log.Debug ("Exception", ex.ToString ());
			}
		}

		public static void HideKeyboardFrom (Activity context)
		{
			try {
				// CurrentFocus is null when nothing has focus. The resulting exception is caught
				// and logged, so the call does nothing.
				View view = context.CurrentFocus;
				InputMethodManager imm = (InputMethodManager)context.GetSystemService (Context.InputMethodService);
				imm.HideSoftInputFromWindow (view.WindowToken, 0);
			} catch (Exception ex) {
				Log.Debug ("Exception", ex.ToString ());
			}
		}

		/// <summary>
		/// Completes the remnants for user information.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="userType">User type.</param>
		/// <param name="ui">User information to modify with new changes.</param>
		public static void CompleteRemnantsForUserInformation (Context context, UserType userType, ref UserInformationVO ui)
		{
			// Errors before the device reads, such as in config lookup, skip all remaining fields.
			// Fields already set keep their values.
			try {
				ui.UserType = userType;
				ui.BranchId = HConfigManager.Get<TZMConfig> ().BranchId;
				// Gets a new random UUID on every call, so repeated calls overwrite the earlier
				// one.
				ui.UUID = System.Guid.NewGuid ().ToString ();
				ui.LocalDateTime = DateTime.Now;

				// Each device field is read in its own try, so one failure leaves only that field
				// unset. Telephony reads may throw without phone permission.
				try {
					ui.Brand = Build.Brand;
				} catch { }
				try {
					ui.SDKReleaseVersion = Build.VERSION.Release;
				} catch { }
				try {
					ui.Manufacturer = Build.Manufacturer;
				} catch { }
				try {
					TelephonyManager tm = (TelephonyManager)context.GetSystemService (Context.TelephonyService);
					ui.SDKVersion = tm.DeviceSoftwareVersion;
					ui.IMEI = tm.DeviceId;
				} catch { }
			} catch (Exception ex) {
				Log.Debug ("Exception", ex.ToString ());
			}
		}
	}
}
