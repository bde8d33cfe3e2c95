// The author's own code, missing from the tree, written from its callers: the easing curves of the
// tweens (PTWZoom, FloatPTW/Vector3PTW/Vector4PTW.Lerp, the Interpolar methods of the properties).

/// <summary>
/// Curvas de interpolación. Los números son los que se guardan en los XML (StringExtensions.ToEaseType
/// lee "0".."33" y Key.cs tiene "22" = linear por defecto).
/// </summary>
public enum EaseType
{
	none = 0,
	easeInQuad = 1,
	easeOutQuad = 2,
	easeInOutQuad = 3,
	easeInCubic = 4,
	easeOutCubic = 5,
	easeInOutCubic = 6,
	easeInQuart = 7,
	easeOutQuart = 8,
	easeInOutQuart = 9,
	easeInQuint = 10,
	easeOutQuint = 11,
	easeInOutQuint = 12,
	easeInSine = 13,
	easeOutSine = 14,
	easeInOutSine = 15,
	easeInExpo = 16,
	easeOutExpo = 17,
	easeInOutExpo = 18,
	easeInCirc = 19,
	easeOutCirc = 20,
	easeInOutCirc = 21,
	linear = 22,
	spring = 23,
	easeInBounce = 24,
	easeOutBounce = 25,
	easeInOutBounce = 26,
	easeInBack = 27,
	easeOutBack = 28,
	easeInOutBack = 29,
	easeInElastic = 30,
	easeOutElastic = 31,
	easeInOutElastic = 32,
	punch = 33,
	/// <summary>Sube rápido y se frena al final (como un zoom de cámara).</summary>
	zoom_ease = 34,
	/// <summary>La curva la da quien interpola (PathGameObject): aquí se trata como lineal.</summary>
	selfFunction = 35,

	// Otras escrituras de las mismas curvas. None es el mismo valor que none; las demás tienen
	// número propio para que su nombre (ToString) no cambie el de la curva en minúsculas, que es
	// el que se guarda y el que leen ToEaseType y los selectores. FloatPTW las trata como su curva.
	None = none,
	Linear = 100,
	Lineal = 101,
	QuadEaseOut = 102,
	SinusoidalInOut = 103,
	EaseInOutSine = 104,
	EaseInOutExpo = 105,
	BounceInOut = 106,
	EaseOutBounce = 107,
	OutBounce = 108,
	InBack = 109,
	EaseInOutElastic = 110,
}
