// The author's own code, missing from the tree, written from its callers: eased interpolation of a
// float (FloatPTW.Lerp(desde, hasta, porcentaje, EaseType)), used by every Interpolar method.
using System;

/// <summary>
/// Interpolación de floats con curva. El porcentaje va de 0 a 1 (fuera de ese rango se limita).
/// </summary>
public static class FloatPTW
{
	/// <summary>
	/// Valor entre Desde y Hasta para el porcentaje dado, siguiendo la curva. Las curvas back,
	/// elastic, spring y punch pueden pasarse de los extremos; las demás no.
	/// </summary>
	public static float Lerp(float Desde, float Hasta, float Porcentaje, EaseType Ease)
	{
		float t = Curva(Porcentaje, Ease);
		return Desde + (Hasta - Desde) * t;
	}

	/// <summary>
	/// La curva normalizada: 0 en t=0 y 1 en t=1 (punch vuelve a 0).
	/// none y selfFunction se tratan como lineales.
	/// </summary>
	internal static float Curva(float t, EaseType Ease)
	{
		Ease = Canonica(Ease);
		if (float.IsNaN(t)) t = 0f;
		if (t <= 0f) return 0f;
		if (t >= 1f) return Ease == EaseType.punch ? 0f : 1f;
		double x = t;
		const double PI = Math.PI;
		switch (Ease)
		{
			case EaseType.easeInQuad: return (float)(x * x);
			case EaseType.easeOutQuad: return (float)(x * (2 - x));
			case EaseType.easeInOutQuad: return (float)(x < 0.5 ? 2 * x * x : -1 + (4 - 2 * x) * x);
			case EaseType.easeInCubic: return (float)(x * x * x);
			case EaseType.easeOutCubic: { double y = x - 1; return (float)(y * y * y + 1); }
			case EaseType.easeInOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
			case EaseType.easeInQuart: return (float)(x * x * x * x);
			case EaseType.easeOutQuart: return (float)(1 - Math.Pow(1 - x, 4));
			case EaseType.easeInOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
			case EaseType.easeInQuint: return (float)Math.Pow(x, 5);
			case EaseType.easeOutQuint: return (float)(1 - Math.Pow(1 - x, 5));
			case EaseType.easeInOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
			case EaseType.easeInSine: return (float)(1 - Math.Cos(x * PI / 2));
			case EaseType.easeOutSine: return (float)Math.Sin(x * PI / 2);
			case EaseType.easeInOutSine: return (float)(-(Math.Cos(PI * x) - 1) / 2);
			case EaseType.easeInExpo: return (float)Math.Pow(2, 10 * x - 10);
			case EaseType.easeOutExpo: return (float)(1 - Math.Pow(2, -10 * x));
			case EaseType.easeInOutExpo: return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
			case EaseType.easeInCirc: return (float)(1 - Math.Sqrt(1 - x * x));
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
			case EaseType.easeInOutCirc: return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
			case EaseType.spring: return (float)((Math.Sin(x * PI * (0.2 + 2.5 * x * x * x)) * Math.Pow(1 - x, 2.2) + x) * (1 + 1.2 * (1 - x)));
			case EaseType.easeInBounce: return 1f - Rebote(1 - x);
			case EaseType.easeOutBounce: return Rebote(x);
			case EaseType.easeInOutBounce: return (float)(x < 0.5 ? (1 - Rebote(1 - 2 * x)) / 2 : (1 + Rebote(2 * x - 1)) / 2);
			case EaseType.easeInBack: { const double c1 = 1.70158, c3 = c1 + 1; return (float)(c3 * x * x * x - c1 * x * x); }
			case EaseType.easeOutBack: { const double c1 = 1.70158, c3 = c1 + 1; double y = x - 1; return (float)(1 + c3 * y * y * y + c1 * y * y); }
			case EaseType.easeInOutBack:
				{
					const double c2 = 1.70158 * 1.525;
					return (float)(x < 0.5
						? (Math.Pow(2 * x, 2) * ((c2 + 1) * 2 * x - c2)) / 2
						: (Math.Pow(2 * x - 2, 2) * ((c2 + 1) * (x * 2 - 2) + c2) + 2) / 2);
				}
			case EaseType.easeInElastic: return (float)(-Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * (2 * PI / 3)));
			case EaseType.easeOutElastic: return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * PI / 3)) + 1);
			case EaseType.easeInOutElastic:
				{
					const double c5 = 2 * PI / 4.5;
					return (float)(x < 0.5
						? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * c5)) / 2
						: (Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * c5)) / 2 + 1);
				}
			case EaseType.punch: return (float)(Math.Pow(2, -10 * x) * Math.Sin(x * 6 * PI));
			case EaseType.zoom_ease: return (float)(1 - Math.Pow(1 - x, 4));
			default: return t;
		}
	}

	/// <summary>La curva de cada otra escritura (Linear, OutBounce...).</summary>
	internal static EaseType Canonica(EaseType Ease)
	{
		switch (Ease)
		{
			case EaseType.Linear:
			case EaseType.Lineal: return EaseType.linear;
			case EaseType.QuadEaseOut: return EaseType.easeOutQuad;
			case EaseType.SinusoidalInOut:
			case EaseType.EaseInOutSine: return EaseType.easeInOutSine;
			case EaseType.EaseInOutExpo: return EaseType.easeInOutExpo;
			case EaseType.BounceInOut: return EaseType.easeInOutBounce;
			case EaseType.EaseOutBounce:
			case EaseType.OutBounce: return EaseType.easeOutBounce;
			case EaseType.InBack: return EaseType.easeInBack;
			case EaseType.EaseInOutElastic: return EaseType.easeInOutElastic;
			default: return Ease;
		}
	}

	private static float Rebote(double x)
	{
		const double n1 = 7.5625, d1 = 2.75;
		if (x < 1 / d1) return (float)(n1 * x * x);
		if (x < 2 / d1) { x -= 1.5 / d1; return (float)(n1 * x * x + 0.75); }
		if (x < 2.5 / d1) { x -= 2.25 / d1; return (float)(n1 * x * x + 0.9375); }
		x -= 2.625 / d1;
		return (float)(n1 * x * x + 0.984375);
	}
}
