/*
 * Lets the user edit an email address passed in at creation, with a Save action view in the
 * toolbar. Pressing Save calls the given callback with the field's text only if the trimmed text
 * differs from the trimmed original. In every case the screen then closes through the activity's
 * back handling. OnActivityCreated fills the field and sets a toolbar with a back button and this
 * screen's title.
 */
using System;

using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Android.OS;

using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class EmailAddressEditFragment : ProgressFragment
    {
        #region Variables
        private View _contentView;
        private Context _context;
        /// <summary>
        /// The address shown when the screen opens and the reference used to detect a change; it
        /// may be null.
        /// </summary>
        private string _emailAddress;
        /// <summary>
        /// Called with the new text only when it differs from the original; it may be null, in
        /// which case nothing is called.
        /// </summary>
        private Action<string> _saveBtnClick;

        private EditText _emailAddressET;
        #endregion

        #region Constructor
        public EmailAddressEditFragment() { }
        #endregion

        #region Overridden methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed so the Save menu methods below are called for this fragment.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_email_address_edit, container, false);
            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.NoDataFound));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            _emailAddressET.Text = _emailAddress;

            SetTitle();
        }

        /// <summary>
        /// Clears whatever menu is there, inflates the save menu and attaches the click handler to
        /// the save item's action view.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            menu.Clear();
            inflater.Inflate(Resource.Menu.menu_save, menu);

            for (int i = 0; i < menu.Size(); ++i)
            {
                var item = menu.GetItem(i);

                if (item.ItemId == Resource.Id.action_save)
                {
                    var view = item.ActionView;
                    ApplySaveMenuItemClick(view);
                }
            }
        }

        /// <summary>
        /// Rebuilds the same menu from the activity's inflater each time the menu is prepared; a
        /// fresh action view then gets its own handler.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
            Activity.MenuInflater.Inflate(Resource.Menu.menu_save, menu);

            for (int i = 0; i < menu.Size(); ++i)
            {
                var item = menu.GetItem(i);

                if (item.ItemId == Resource.Id.action_save)
                {
                    var view = item.ActionView;
                    ApplySaveMenuItemClick(view);
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Stores the address and callback on the instance that is returned, not in a bundle.
        /// </summary>
        public static EmailAddressEditFragment NewInstance(string emailAddress, Action<string> saveBtnClick)
        {
            var fragment = new EmailAddressEditFragment();
            fragment._emailAddress = emailAddress;
            fragment._saveBtnClick = saveBtnClick;
            return fragment;
        }
        #endregion

        #region Custom methods
        private void Initialization(View rootView)
        {
            _context = Activity;
            _emailAddressET = rootView.FindViewById<EditText>(Resource.Id.emailAddressET);
        }

        private void InitializeListeners() {}

        /// <summary>
        /// The handler goes on the action view and not on the menu item, so the click on the item's
        /// custom view is what saves.
        /// </summary>
        private void ApplySaveMenuItemClick(View view)
        {
            view.Click += (sender, e) =>
            {
                if (!_emailAddressET.Text.Trim().Equals((_emailAddress ?? string.Empty).Trim()))
                {
                    _saveBtnClick?.Invoke(_emailAddressET.Text);
                }

                // Runs whether or not anything changed, so Save always closes the screen.
                Activity.OnBackPressed();
            };
        }

        /// <summary>
        /// Sets this screen's title and a back button labelled with the cancel text, and hides the
        /// logo and the title icon; the host must be MainActivity.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.EmailAddressEditScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.NavigateUp), ZalmeRexStringResource.CancelText);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
        }
        #endregion
    }
}
