/*
 * Holds one static flag, shared across the app, that needs no instance.
 */
using UnityEngine;

public static class Intro2_Variables {

	public static bool UsandoJoystick;
}
