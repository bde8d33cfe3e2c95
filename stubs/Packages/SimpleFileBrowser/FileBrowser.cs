// Stand-in for Simple File Browser (namespace SimpleFileBrowser): FileBrowser, the in-game file dialog.
// No dialog can be shown here: the user's pick is the setting PROGRAM_FILE=<path> (environment variable; several paths
// separated by the system's path separator). A load dialog is answered at once with the picked paths the dialog would
// let the user choose (files with one of its filters' extensions, or folders where the pick mode takes them; the first
// one only without multiple selection); without the setting, or with nothing it would take, it is cancelled
// (onCancel is called). Written from the scripts' calls.
using System;
using System.IO;
using System.Linq;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public delegate void OnSuccess(string[] paths);
        public delegate void OnCancel();

        public enum PickMode
        {
            Files,
            Folders,
            FilesAndFolders,
        }

        private static string[] filters = new string[0];

        public static void SetFilters(bool showAllFilesFilter, params string[] filters)
        {
            FileBrowser.filters = filters ?? new string[0];
        }

        /// <summary>The user's pick (PROGRAM_FILE) goes to onSuccess and true is returned; else onCancel, and false.</summary>
        public static bool ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            string setting = Environment.GetEnvironmentVariable("PROGRAM_FILE") ?? "";
            string[] paths = setting.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => (pickMode != PickMode.Folders && File.Exists(p) && (filters.Length == 0
                        || filters.Any(f => p.EndsWith(f, StringComparison.OrdinalIgnoreCase))))
                    || (pickMode != PickMode.Files && Directory.Exists(p)))
                .Take(allowMultiSelection ? int.MaxValue : 1).ToArray();
            if (paths.Length == 0)
            {
                onCancel?.Invoke();
                return false;
            }
            onSuccess?.Invoke(paths);
            return true;
        }
    }
}
