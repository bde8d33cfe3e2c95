// Stand-in for Paroxe PDF Renderer (namespace Paroxe.PdfRenderer): PDFViewer and the document/page
// objects the scripts read. Plain: nothing is drawn. The document counts its pages by its
// "/Type /Page" objects; a page's web links are its link annotations' URIs (the page's /Annots, inline
// or as references to "n 0 obj" annotation objects, each "/URI (address)"), which the SIXPP viewer
// computes with; a page's text is not extracted (empty). Changing CurrentPageIndex raises
// OnCurrentPageChanged(viewer, old, new). Written from the scripts' calls.
using System;
using System.Collections.Generic;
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
        // the web links of each page object, in file order (one list per "/Type /Page" object)
        private readonly List<List<string>> pageLinks = new List<List<string>>();

        public PDFDocument(byte[] buffer)
        {
            string text = buffer == null ? "" : Encoding.Latin1.GetString(buffer);
            pageCount = Regex.Matches(text, @"/Type\s*/Page(?![s\w])").Count;
            var objects = new Dictionary<string, string>();
            var bodies = new List<string>();
            foreach (Match m in Regex.Matches(text, @"(\d+)\s+\d+\s+obj(.*?)endobj", RegexOptions.Singleline))
            {
                objects[m.Groups[1].Value] = m.Groups[2].Value;
                bodies.Add(m.Groups[2].Value);
            }
            foreach (string body in bodies)
            {
                if (!Regex.IsMatch(body, @"/Type\s*/Page(?![s\w])")) continue;
                var links = new List<string>();
                Match annots = Regex.Match(body, @"/Annots\s*\[(.*)\]", RegexOptions.Singleline);
                if (annots.Success)
                {
                    var texts = new List<string> { annots.Groups[1].Value };
                    foreach (Match r in Regex.Matches(annots.Groups[1].Value, @"(\d+)\s+\d+\s+R"))
                        if (objects.TryGetValue(r.Groups[1].Value, out string annot)) texts.Add(annot);
                    foreach (string t in texts)
                        foreach (Match u in Regex.Matches(t, @"/URI\s*\(([^)]*)\)")) links.Add(u.Groups[1].Value);
                }
                pageLinks.Add(links);
            }
        }

        internal List<string> LinksOf(int index)
        {
            return index >= 0 && index < pageLinks.Count ? pageLinks[index] : new List<string>();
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
            return new PDFTextPage(Document.LinksOf(PageIndex));
        }
    }

    public class PDFTextPage
    {
        private readonly List<string> links;

        internal PDFTextPage(List<string> links)
        {
            this.links = links;
        }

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
            return new PDFWebLinks(links);
        }
    }

    public class PDFWebLinks
    {
        private readonly List<string> links;

        internal PDFWebLinks(List<string> links)
        {
            this.links = links;
        }

        public int LinksCount { get { return links.Count; } }

        /// <summary>The author's call: the URL of link index on the page.</summary>
        public string GetLinkUrlPTW(int index, PDFPage page)
        {
            return index >= 0 && index < links.Count ? links[index] : "";
        }
    }
}
