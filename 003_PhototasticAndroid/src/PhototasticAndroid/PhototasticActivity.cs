using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using PhototasticAndroid.Environment;

namespace PhototasticAndroid
{
    /// <summary>Base of the app's activities: the app environment, made once at the first activity's start.</summary>
    public abstract class PhototasticActivity : AppCompatActivity
    {
        private static Task _environmentInit;

        public static AppEnvironment Environment => AppEnvironment.Current;

        /// <summary>Completes when the environment is ready; the first call makes it, later calls wait for the same start.</summary>
        protected Task InitAppEnvironment()
        {
            if (_environmentInit == null || _environmentInit.IsFaulted || AppEnvironment.Current == null)
                _environmentInit = AppEnvironment.Create();
            return _environmentInit;
        }
    }
}
