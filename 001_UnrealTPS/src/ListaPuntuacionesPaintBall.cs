/*
 * Adds nothing to its base list class: Init only passes the minigame on to the base Init.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;




public class ListaPuntuacionesPaintBall : ListaPuntuacionesMinijuegoBase
{
    public override void Init(MinijuegoBase minijuego)
    {
        base.Init(minijuego);
    }







}
