using System;
using Android.App;
using Android.OS;

namespace ZalmeRex.Droid.Source.Fragments.DialogFragments
{
    /// <summary>
    /// Android's date picker as a dialog fragment: it opens on the given date and hands back the picked
    /// year, month (1-12, as DateTime counts it) and day
    /// </summary>
    public class DatePickerDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Fields

        private Activity _activity;
        private DateTime _date;
        private Action<int, int, int> _onDateSetAction;

        #endregion

        #region Constructors

        public DatePickerDialogFragment()
        {
            _date = DateTime.Today;
        }

        public DatePickerDialogFragment(Activity activity, DateTime date, Action<int, int, int> onDateSetAction)
        {
            _activity = activity;
            _date = date;
            _onDateSetAction = onDateSetAction;
        }

        #endregion

        #region Overridden Methods

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // DatePickerDialog counts months from 0
            return new DatePickerDialog(_activity ?? Activity, OnDateSet, _date.Year, _date.Month - 1, _date.Day);
        }

        #endregion

        #region Listener Methods

        private void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            _onDateSetAction?.Invoke(e.Year, e.MonthOfYear + 1, e.DayOfMonth);
        }

        #endregion
    }
}
