/*
 * Holds one enemy's tunable settings, serializable so they can be edited and saved. The
 * time-of-life bar shows only when ShowTimeLiveBar is set and PorcentajeSegundosLive is not (0,0),
 * since a zero vector counts as immortal.
 */
using System;
using PorralCore;
using UnityEngine;

[Serializable]
public class ComportamientoEnemyData {
	[PTWXML_HideField]
	public AnimacionesPTWController Animations;
	public bool CanShowTimeLiveBar {
		get {
			return ShowTimeLiveBar && !InmortalTimeLive;
		}
	}
	public bool InmortalTimeLive {
		get {
			return PorcentajeSegundosLive.x==0 && PorcentajeSegundosLive.y==0; 
		}
	}
	public bool ShowLiveBarsAlways;
	public bool ShowTimeLiveBar;
    public Vector2 PorcentajeSegundosLive;
	public bool ShowLiveBarsWhenHit = true;
	public bool AtacaralObjetivo = true;
	public bool ShowDamageText = true;
	public bool ShowAttacktext = true;
	public float PuntosdeVida = 10f;
	public float MaxSecodsofLive = 60;

}
