/*
 * Empty preferences type; Ologin keeps one instance in Preferencias.
 */
using UnityEngine;
using PorralCore;

public class OPreferencias
{
}
