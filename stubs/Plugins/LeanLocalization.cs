// Stand-in for Lean Localization: only the name of the current language ("Chinese", "English" or "Spanish").
namespace Lean
{
    public static class LeanLocalization
    {
        public static string CurrentLanguage = "Chinese";
    }
}
