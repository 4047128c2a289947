/*
 * Runs once when the Android process starts. It creates the Ninject kernel that screens resolve
 * their dependencies from, binds IData to one shared data implementation, and sets up the
 * database. It also keeps a static handle to itself so that code with no context of its own can
 * reach one.
 */
using Android.App;
using Android.Content;
using Ninject;
using ZalmeRex.Data;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.App
{
    /// <summary>
    /// The application: holds the container that gives the screens their view models
    /// </summary>
    [Application]
    public class ZalmeRexApp : Application
    {
        #region Fields

        /// <summary>
        /// Set in OnCreate; GetInstance returns null before that runs.
        /// </summary>
        private static ZalmeRexApp _instance;

        public static IKernel Container { get; private set; }

        public delegate void AddressSelectAction(int id, string reference, string address1, string address2, string address3, string name, string company,
            string phoneDialCode, string phone, string email, StatesDTO state, string stateName, string stateCode, CountryDTO country, string countryName,
            string countryCode, bool isResidential, string city, string postCode);

        #endregion

        #region Lifecycle

        public override void OnCreate()
        {
            base.OnCreate();
            _instance = this;
            Container = new StandardKernel();
            // A singleton binding, so every view model resolved from the container shares one data
            // implementation.
            Container.Bind<IData>().To<ZalmeRexDataImplementation>().InSingletonScope();
            UtilityDroid.ConfigureDatabase();
        }

        public static Context GetInstance()
        {
            return _instance;
        }

        #endregion
    }
}
