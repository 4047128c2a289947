/*
 * Shows one page of an intro sequence: an image, a caller-supplied first line, two fixed lines
 * from the shared string resources, and an information paragraph. NewInstance stores the texts and
 * image id in fields. OnCreateView then inflates the layout and finds its child views. Finally,
 * OnActivityCreated passes that layout to the progress base class and fills the views from the
 * stored fields.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class IntroPageFragment : ProgressFragment
    {
        private View _contentView;
        private Context _context;

        private ImageView _introImgView;
        private TextView _introLine1TV;
        private TextView _introLine2TV;
        private TextView _introLine3TV;
        private TextView _introInformationTV;

        private int _imageResId;
        private string _intorLine1Text;
        private string _introInfoText;

        #region Constructors

        public IntroPageFragment() { }

        #endregion

        #region Fragment Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container. The view is kept in a field rather than
            // returned, because the base class supplies the fragment's view and this layout is
            // installed later through SetContentView.
            _contentView = inflater.Inflate(Droid.Resource.Layout.gv__fragment_intro_page_layout, container, false);
            Initialization(_contentView);

            // Returns the base class's view, not the inflated layout.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);

            // _context was taken from Activity during OnCreateView, which runs before this method,
            // so it is set here.
            SetEmptyText(_context.GetString(Droid.Resource.String.gv__no_data_text));
            // All page data is fixed when the fragment is created, so the content is shown at once
            // and never marked empty.
            SetContentShown(true);
            SetContentEmpty(false);

            _introInformationTV.Text = _introInfoText;
            _introLine1TV.Text = _intorLine1Text;
            _introLine2TV.Text = ZalmeRexStringResource.WithText;
            _introLine3TV.Text = ZalmeRexStringResource.UsText;

            _introImgView.SetImageResource(_imageResId);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region Helpers

        public static IntroPageFragment NewInstance(string intorLine1Text, string introInfoText, int imageResId)
        {
            // The fields are set directly on the new instance; OnActivityCreated reads them, so a
            // fragment made through the empty constructor shows null texts and image id zero.
            IntroPageFragment fragment = new IntroPageFragment();
            fragment._intorLine1Text = intorLine1Text;
            fragment._introInfoText = introInfoText;
            fragment._imageResId = imageResId;
            return fragment;
        }

        #endregion

        #region Initialization

        private void Initialization(View rootView)
        {
            // The fragment is attached by the time OnCreateView runs, so Activity is available for
            // later string lookups.
            _context = Activity;
            _introInformationTV = rootView.FindViewById<TextView>(Droid.Resource.Id.gv__intro_information_tv);
            _introLine1TV = rootView.FindViewById<TextView>(Droid.Resource.Id.gv__intro_line_1_tv);
            _introLine2TV = rootView.FindViewById<TextView>(Droid.Resource.Id.gv__intro_line_2_tv);
            _introLine3TV = rootView.FindViewById<TextView>(Droid.Resource.Id.gv__intro_line_3_tv);
            _introImgView = rootView.FindViewById<ImageView>(Droid.Resource.Id.gv__intro_img_view);
        }

        #endregion
    }
}
