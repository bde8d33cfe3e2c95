/*
 * Lets UI buttons page through a TextMeshPro text by changing pageToDisplay on the text component
 * fetched in Awake.
 */
using UnityEngine;
using TMPro;


	public class PageController : MonoBehaviour
	{
		TextMeshProUGUI m_TextMeshProObject;

		public TextAsset Page1;
		public TextAsset Page2;
		public TextAsset Page3;

		TextAsset[] Pages;

		int pageSet;

		void Awake()
		{
			m_TextMeshProObject = gameObject.GetComponent<TextMeshProUGUI>();
			Pages = new TextAsset[] { Page1, Page2, Page3 };
		}

		public void PreviousPage()
		{
			int pageNumber = m_TextMeshProObject.pageToDisplay;

			m_TextMeshProObject.pageToDisplay = pageNumber > 0 ? (pageNumber - 1) : 0;
		}

		public void NextPage()
		{
			int pageNumber = m_TextMeshProObject.pageToDisplay;

			// Advances only while the page is below textInfo.pageCount, so pageCount is the
			// highest value reached; PreviousPage likewise stops at 0.
			m_TextMeshProObject.pageToDisplay = pageNumber < m_TextMeshProObject.textInfo.pageCount ? (pageNumber + 1) : pageNumber;

		}

	}
