/*
 * Edits a phone dial code and number in two text fields, prefilled from the values given to
 * NewInstance. Those values are also kept in Arguments so OnCreate can read them again. Tapping
 * the save action compares the trimmed field text with the original values, calls the save
 * callback only when one of them differs, then goes back.
 */
using Android.OS;
using Android.Views;
using System;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class PhoneNumberEditFragment : ProgressFragment
    {
        #region Private Fields
        View _contentView;
        Android.Content.Context _context;
        Android.Widget.EditText _phoneDialCodeET;
        Android.Widget.EditText _telephoneNumberET;

        string _phoneDialCode;
        string _phoneNumber;
        /// <summary>
        /// This callback is held only in this field and not in the Bundle, so a fragment rebuilt
        /// from Arguments alone has none and Save just goes back.
        /// </summary>
        Action<string, string> _saveBtnClick;
        #endregion

        #region Constructors
        public PhoneNumberEditFragment()
        {

        }
        #endregion

        #region Override Activity Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            // Arguments override the fields set by NewInstance with the same values, and they keep
            // working after the system recreates the fragment.
            if (Arguments != null)
            {
                _phoneDialCode = Arguments.GetString("phone_dial_code");
                _phoneNumber = Arguments.GetString("phone_number");
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.phone_number_edit_fragment, container, false);
            Initialization(_contentView);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.empty_content_message));
            SetContentShown(true);
            SetContentEmpty(false);
            Utilities.UtilityDroid.HideSoftKeyboard(Activity);

            #region Call Functions
            // The fields are filled here rather than in OnCreateView, after OnCreate has read the
            // Arguments.
            _phoneDialCodeET.Text = _phoneDialCode;
            _telephoneNumberET.Text = _phoneNumber;

            SetTitle();
            #endregion
        }
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            menu.Clear();
            inflater.Inflate(Resource.Menu.save_cancel_menu, menu);

            // The click is attached to the save item's action view, so the save_btn item in
            // save_cancel_menu needs an action view.
            for (var i = 0; i < menu.Size(); i++)
            {
                var currentMenuItem = menu.GetItem(i);

                if (currentMenuItem.ItemId == Resource.Id.save_btn)
                {
                    var view = currentMenuItem.ActionView;
                    ApplySaveMenuItemClick(view);
                }
            }
        }
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
            // The menu is cleared and inflated again here as in OnCreateOptionsMenu, and the save
            // click is attached to the new action view each time.
            Activity.MenuInflater.Inflate(Resource.Menu.save_cancel_menu, menu);

            for (var i = 0; i < menu.Size(); i++)
            {
                var currentMenuItem = menu.GetItem(i);

                if (currentMenuItem.ItemId == Resource.Id.save_btn)
                {
                    var view = currentMenuItem.ActionView;
                    ApplySaveMenuItemClick(view);
                }
            }
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion

        #region Initializations
        public static PhoneNumberEditFragment NewInstance(string phoneDialCode, string phoneNumber, Action<string, string> saveBtnClick)
        {
            var frag = new PhoneNumberEditFragment();
            frag._phoneDialCode = phoneDialCode;
            frag._phoneNumber = phoneNumber;
            frag._saveBtnClick = saveBtnClick;
            var args = new Bundle();
            args.PutString("phone_dial_code", phoneDialCode);
            args.PutString("phone_number", phoneNumber);
            frag.Arguments = args;
            return frag;
        }
        void Initialization(View rootView)
        {
            #region Initialization Objects
            _context = Activity;
            #endregion

            #region Views
            _phoneDialCodeET = rootView.FindViewById<Android.Widget.EditText>(Resource.Id.phone_dial_code_et);
            _telephoneNumberET = rootView.FindViewById<Android.Widget.EditText>(Resource.Id.phone_number_et);
            #endregion
        }
        void ApplySaveMenuItemClick(View view)
        {
            view.Click += (sender, e) =>
            {
                // Only trimmed text is compared, but the untrimmed text is passed on. For example,
                // original "555" and field "555 " count as unchanged and skip the callback.
                if(!_phoneDialCodeET.Text.Trim().Equals(_phoneDialCode) || !_telephoneNumberET.Text.Trim().Equals(_phoneNumber))
                {
                    _saveBtnClick?.Invoke(_phoneDialCodeET.Text, _telephoneNumberET.Text);
                }
                // The screen closes on every tap, whether or not anything changed or was saved.
                Activity.OnBackPressed();
            };
        }
        /// <summary>
        /// Activity is cast to MainActivity, so this fragment must be hosted by MainActivity or the
        /// cast throws.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.PhoneNumberEditScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.main_toolbar_close_btn_font_icon), ZalmeRexStringResource.CancelText);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
        }
        #endregion
    }
}
