/*
 * Builds a 3D pie chart at start from copies of the quesito object, each copy turned
 * GradosporQuesito degrees further around the vertical axis than the one before it. Five slices of
 * 25, 10, 25, 25 and 15 percent are made in that order. The running index i carries the angle
 * where one slice ends into the next, so the slices follow each other around the circle. Each
 * slice's first copy is the parent of the rest, so the slice is moved up and scaled as one unit.
 * Update keeps turning the quesito object itself.
 */
using System;
using UnityEngine;


	public class PichartPivot3ds : MonoBehaviour
	{
		public GameObject quesito;
		[Range(2, 10)]
		public int GradosporQuesito = 2;

		public int AnguloDibujo;
		public Shader shader;
		public int porcentajerepresentado; //de 1 a 100
		/// <summary>
		/// Indexed 0 to 4, one material per slice, so at least five entries are needed.
		/// </summary>
		public Material[] material;

		void Start()
		{
			//representamos 25%
			int tope = Valor2Quesitos(25);
			// auxTope is the wedge index where the current slice starts, and tope is the last
			// index it covers.
			int auxTope = 0;
			int i = 0;
			// With GradosporQuesito 2, tope is 44: this parent at index 0 plus children 1..44 make
			// 45 wedges, which is 90 degrees.
			GameObject principal = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
			principal.transform.Rotate(Vector3.up, 1 * auxTope * GradosporQuesito);
			principal.transform.GetComponent<Renderer>().material = material[0];
			for (i = auxTope + 1; i <= tope; i++)
			{
				GameObject hijo = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
				hijo.transform.Rotate(Vector3.up, 1 * i * GradosporQuesito);
				hijo.transform.parent = principal.transform;
				hijo.transform.GetComponent<Renderer>().material = material[0];
			}
			principal.transform.position = new Vector3(0f, 5f, 0f);
			principal.transform.localScale = new Vector3(1f, 1.1f, 1f);

			//representamos 10%
			auxTope = i;
			// The first loop left i at 45, so this slice starts at 90 degrees and ends at index 45
			// + 17 = 62.
			tope = auxTope + Valor2Quesitos(10);
			principal = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
			principal.transform.Rotate(Vector3.up, 1 * auxTope * GradosporQuesito);
			principal.transform.GetComponent<Renderer>().material = material[1];
			for (i = auxTope + 1; i <= tope; i++)
			{
				GameObject hijo = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
				hijo.transform.Rotate(Vector3.up, 1 * i * GradosporQuesito);
				hijo.transform.GetComponent<Renderer>().material = material[1];
				hijo.transform.parent = principal.transform;
			}
			principal.transform.position = new Vector3(0f, 10f, 0f);
			principal.transform.localScale = new Vector3(1f, 1.04f, 1f);


			//representamos 25%
			auxTope += i- auxTope;
			// auxTope += i - auxTope simply sets auxTope to i, the index after the previous slice,
			// which is 63 here.
			tope = auxTope + Valor2Quesitos(25);
			principal = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
			principal.transform.Rotate(Vector3.up, 1 * auxTope * GradosporQuesito);
			principal.transform.GetComponent<Renderer>().material = material[2];
			for (i = auxTope + 1; i <= tope; i++)
			{
				GameObject hijo = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
				hijo.transform.Rotate(Vector3.up, 1 * i * GradosporQuesito);
				hijo.transform.parent = principal.transform;
				hijo.transform.GetComponent<Renderer>().material = material[2];
			}
			principal.transform.position = new Vector3(0f, 15f, 0f);
			principal.transform.localScale = new Vector3(1f, 1.1f, 1f);


			//representamos 25%
			auxTope += i - auxTope;
			tope = auxTope + Valor2Quesitos(25);
			principal = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
			principal.transform.Rotate(Vector3.up, 1 * auxTope * GradosporQuesito);
			principal.transform.GetComponent<Renderer>().material = material[3];
			for (i = auxTope + 1; i <= tope; i++)
			{
				GameObject hijo = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
				hijo.transform.Rotate(Vector3.up, 1 * i * GradosporQuesito);
				hijo.transform.parent = principal.transform;
				hijo.transform.GetComponent<Renderer>().material = material[3];
			}
			principal.transform.position = new Vector3(0f, 20f, 0f);
			principal.transform.localScale = new Vector3(1f, 0.6f, 1f);


			//representamos 15%
			auxTope += i - auxTope;
			// 15 percent is 54 degrees: Valor2Quesitos gives 27 - 1 = 26 children, so 27 wedges
			// with the parent.
			tope = auxTope + Valor2Quesitos(15);
			principal = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
			principal.transform.Rotate(Vector3.up, 1 * auxTope * GradosporQuesito);
			principal.transform.GetComponent<Renderer>().material = material[4];
			for (i = auxTope + 1; i <= tope; i++)
			{
				GameObject hijo = Instantiate(quesito, new Vector3(0, 0, 0), Quaternion.identity);
				hijo.transform.Rotate(Vector3.up, 1 * i * GradosporQuesito);
				hijo.transform.parent = principal.transform;
				hijo.transform.GetComponent<Renderer>().material = material[4];
			}
			principal.transform.position = new Vector3(0f, 25f, 0f);
			principal.transform.localScale = new Vector3(1f, 0.6f, 1f);



		}

		/// <summary>
		/// Turns a percentage into the number of child copies a slice needs: 3.6 degrees per
		/// percent, divided by the wedge size, minus one for the parent copy. For example, 10
		/// percent with 2-degree wedges gives 36 / 2 - 1 = 17, and the int cast drops any
		/// remainder.
		/// </summary>
		private int Valor2Quesitos(int valor)
		{
			//pasamos los grados del porcentaje a quesitos teniendo en cuenta la cantidad de grados que representa cada quesito desde un valor absoluto
			return ((int)((3.6 * valor) / GradosporQuesito) - 1);
		}
		void Update()
		{
			// Turns the quesito object, not the slices built from it, at GradosporQuesito degrees
			// per second.
			quesito.transform.Rotate(Vector3.up, Time.deltaTime * GradosporQuesito);
		}

	}
