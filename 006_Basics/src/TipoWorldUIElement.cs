/*
 * Declares a three-member enum in the global namespace, outside any namespace block.
 */
using UnityEngine;

public enum TipoWorldUIElement { TiempoVida, Vida, LabelHit}
