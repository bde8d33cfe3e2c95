/*
 * Shows the cart item counter with the given number when it is nonzero; otherwise hides it and
 * sets its count to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotonCarritoController : MonoBehaviour {

	public ElementosCarritoController ElementosCarrito;

	public void PonerElementos(int numelementos)
	{

		if (numelementos!=0) {
			ElementosCarrito.Show ();	
			ElementosCarrito.ponerElementos (numelementos);
		}
		else
		{
			ElementosCarrito.Hide();
			ElementosCarrito.ponerElementos(0);
		}
	}

}
