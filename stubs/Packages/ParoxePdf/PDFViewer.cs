// Stand-in for Paroxe PDF Renderer (namespace Paroxe.PdfRenderer): PDFViewer and the document/page
// objects the scripts read. Plain: nothing is drawn. The document counts its pages by its
// "/Type /Page" objects; a page's text and web links are not extracted (empty). Changing
// CurrentPageIndex raises OnCurrentPageChanged(viewer, old, new). Written from the scripts' calls.
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFViewer : MonoBehaviour
    {
        public bool ShowVerticalScrollBar;
        public bool ShowHorizontalScrollBar;
        public bool ShowThumbnailsViewer;
        public bool ShowBookmarksViewer;
        public event Action<PDFViewer, int, int> OnCurrentPageChanged;
        private int currentPage;

        public PDFDocument Document { get; private set; }

        public int CurrentPageIndex
        {
            get { return currentPage; }
            set
            {
                int last = Document != null ? Math.Max(0, Document.GetPageCount() - 1) : 0;
                int page = Mathf.Clamp(value, 0, last);
                if (page == currentPage) return;
                int old = currentPage;
                currentPage = page;
                OnCurrentPageChanged?.Invoke(this, old, page);
            }
        }

        public void LoadDocumentFromBuffer(byte[] buffer, int pageIndex)
        {
            Document = new PDFDocument(buffer);
            currentPage = Mathf.Clamp(pageIndex, 0, Math.Max(0, Document.GetPageCount() - 1));
        }
    }

    public class PDFDocument
    {
        private readonly int pageCount;

        public PDFDocument(byte[] buffer)
        {
            string text = buffer == null ? "" : Encoding.Latin1.GetString(buffer);
            pageCount = Regex.Matches(text, @"/Type\s*/Page(?![s\w])").Count;
        }

        public int GetPageCount()
        {
            return pageCount;
        }

        /// <summary>The page, or null past the last one.</summary>
        public PDFPage GetPage(int index)
        {
            return index >= 0 && index < pageCount ? new PDFPage(this, index) : null;
        }
    }

    public class PDFPage
    {
        public PDFDocument Document { get; }
        public int PageIndex { get; }

        internal PDFPage(PDFDocument document, int index)
        {
            Document = document;
            PageIndex = index;
        }

        public PDFTextPage GetTextPage()
        {
            return new PDFTextPage();
        }
    }

    public class PDFTextPage
    {
        public int CountChars()
        {
            return 0;
        }

        public string GetText(int start, int count)
        {
            return "";
        }

        public PDFWebLinks GetPageWebLinks()
        {
            return new PDFWebLinks();
        }
    }

    public class PDFWebLinks
    {
        public int LinksCount { get { return 0; } }

        /// <summary>The author's call: the URL of link index on the page.</summary>
        public string GetLinkUrlPTW(int index, PDFPage page)
        {
            return "";
        }
    }
}
