// Stand-in for Firebase (Firebase, Firebase.Analytics): the dependency check answers Available, and every
// analytics event is printed as "[analytics] NAME k=v ...". Nothing is sent.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            Console.WriteLine("[analytics] dependencies " + DependencyStatus.Available);
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue; }
        /// <summary>
        /// Rounds the value to two decimals for printing; real Firebase Analytics logs the full
        /// double.
        /// </summary>
        public Parameter(string parameterName, double parameterValue) { text = parameterName + "=" + parameterValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Console.WriteLine(string.Join(" ", new[] { "[analytics]", name }.Concat(parameters.Select(p => p.text))));
    }
}
