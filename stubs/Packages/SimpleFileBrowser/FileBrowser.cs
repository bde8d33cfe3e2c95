// Stand-in for Simple File Browser (namespace SimpleFileBrowser): FileBrowser, the in-game file dialog.
// Plain: no dialog can be shown here, so a load dialog is cancelled at once (onCancel is called).
// Written from the scripts' calls.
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

        /// <summary>Would show the dialog; returns false (not shown) after calling onCancel.</summary>
        public static bool ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            onCancel?.Invoke();
            return false;
        }
    }
}
