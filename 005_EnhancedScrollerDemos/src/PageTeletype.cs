using System.Collections;
using TMPro;
using UnityEngine;


public class PageTeletype : MonoBehaviour
	{
		
		TextMeshProUGUI m_TextMeshPro;

		void Awake()
		{
			m_TextMeshPro = GetComponent<TextMeshProUGUI>();
		}
		
		IEnumerator Start()
		{
			int pageCount;

			while (true)
			{
				// Generate the mesh so the page count is current for this pass.
				m_TextMeshPro.ForceMeshUpdate();
				pageCount = m_TextMeshPro.textInfo.pageCount;

				// Iterate through the pages up to the index that is one more than the last page.
				// The reason for iterating to the next page is to ensure the last portion of text is entirely displayed before looping around.
				for (int page = 0; page < pageCount + 1; page++)
				{
					int firstCharacterOfPage = m_TextMeshPro.textInfo.pageInfo[page].firstCharacterIndex;
					int lastCharacterOfPage = m_TextMeshPro.textInfo.pageInfo[page].lastCharacterIndex;

					// The last character of the last page is the last page in the pageInfo array plus one.
					for (int character = firstCharacterOfPage; character <= lastCharacterOfPage + 1; character++)
					{
						// One more character per frame, so reveal speed follows the frame rate.
						m_TextMeshPro.maxVisibleCharacters = character; // How many characters should TextMeshPro display?

						yield return null;
					}

					yield return new WaitForSeconds(2.0f);

					m_TextMeshPro.pageToDisplay = page + 1;
				}

				yield return new WaitForSeconds(4.0f);

				m_TextMeshPro.pageToDisplay = 0;
			}

		}

	}
