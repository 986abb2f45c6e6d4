// Stand-in for UnityEngine.QualitySettings: holds the quality level among Unity's six default levels.
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 2;

        public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Math.Max(0, Math.Min(names.Length - 1, index)); }
    }
}
