/*
 * Adds a hidden, orange-tinted spinning ProgressBar centred over a ConstraintLayout and toggles it
 * as a busy indicator. The constructor must succeed first: if it throws, the bar stays null and
 * show and hide do nothing to the screen. show dismisses the keyboard and makes the whole window
 * ignore touches until hide clears that flag, so each show needs a matching hide.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.ConstraintLayout.Widget;

namespace TZAndroid {
    public class CustomProgressBar 
    {
        private Activity context;
        private ProgressBar progressBar;

        public CustomProgressBar(Activity context, ConstraintLayout layout)
        {
            this.context = context;
            try {
                // Width 0 with both left and right constraints makes the bar span the layout's
                // width, and the top and bottom constraints centre it vertically.
                ConstraintLayout.LayoutParams layoutParameters = new ConstraintLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent);
                layoutParameters.BottomToBottom =  layout.Id;
                layoutParameters.LeftToLeft = layout.Id;
                layoutParameters.RightToRight = layout.Id;
                layoutParameters.TopToTop = layout.Id;
                this.progressBar = new ProgressBar(context, null);
                var color = new Color(ContextCompat.GetColor(context, Resource.Color.obreto_orange));
                // SrcIn keeps the drawable's shape but replaces its colour with the orange.
                progressBar.IndeterminateDrawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
                progressBar.Visibility = ViewStates.Gone;
                progressBar.LayoutParameters = layoutParameters;
                layout.AddView(progressBar);
            } catch (Exception ex) {
                // The exception text is shown to the user, and the object is left with a null bar.
                NotificationUtils.UserToast(context, ex.ToString());
            }
        }

        /// <summary>
        /// Shows progress bar
        /// </summary>
        public void show()
        {
            if (progressBar != null) {
                Utils.HideKeyboardFrom(context);
                // NotTouchable blocks input to the whole window, not just the layout, while the
                // bar is visible.
                context.Window.SetFlags(WindowManagerFlags.NotTouchable, WindowManagerFlags.NotTouchable); 
                progressBar.Visibility = ViewStates.Visible;
            } else {
                NotificationUtils.DeveloperToast(context, "Progressbar is null");
            }
        }

        /// <summary>
        /// hides progress bar
        /// </summary>
        public void hide()
        {
            if (progressBar != null)
            {
                context.Window.ClearFlags(WindowManagerFlags.NotTouchable);
                progressBar.Visibility = ViewStates.Gone;
            } else {
                NotificationUtils.DeveloperToast(context, "Progressbar is null");
            }
        }
    }
}
