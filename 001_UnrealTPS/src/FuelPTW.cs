/*
 * FuelPTW turns a DepositoFuelPTW into a gauge needle angle and a range label. DepositoFuelPTW
 * stores fuel as distance left: travel subtracts from it and refills are capped at
 * CapacidadMaxima. VelocidadPTW keeps a raw speed with km/h and mph copies and returns the one
 * chosen by TipoVelocidad.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelPTW : MonoBehaviour
{

	public Transform objectoToRotate;

	public float stopangle;
	public float topAngle;
    public Text Autonomia;

    public float tiempo = 0;
    internal float DistanciaRecorrida_raw;

    public Vector2 AnchoredPosition;
	private void Awake()
	{
		     AnchoredPosition = GetComponent<RectTransform>().anchoredPosition;
    }
	void Start()
    {
        UpdateResolucion();
    }
    public void ResetCronometro()
    {
        tiempo = 0;
    }
    Vector2 Resolucion = Vector2.zero;
    void UpdateResolucion()
	{
    }

    public void UpdateRotation(DepositoFuelPTW ValorActual)
	{
        UpdateResolucion();

        if (objectoToRotate == null) return;
	
	// Negative fuel is mirrored. Mathf.Lerp clamps its factor to 0..1, so fuel of 50 out of 100
	// puts the needle halfway, and anything over capacity stays at topAngle.
	float val = ValorActual.Gasolina < 0? -ValorActual.Gasolina: ValorActual.Gasolina;
        float normalizedValue = val / ValorActual.CapacidadMaxima;
        float ra = Mathf.Lerp(stopangle,topAngle, normalizedValue);
        objectoToRotate.transform.localEulerAngles = new Vector3( objectoToRotate.transform.localEulerAngles.x, objectoToRotate.transform.localEulerAngles.y, ra);

        tiempo += Time.deltaTime;


        // Below 1000 the label shows meters with one decimal, for example "750.0m". From 1000 up
        // it shows kilometers with two decimals, so 2500 becomes "2.50Km".
        if (ValorActual.Gasolina < 1000)
        {
            Autonomia.text = string.Format("{0,2:0.0}m", ValorActual.Gasolina);
        }
        else Autonomia.text = string.Format("{0,2:0.00}Km", ValorActual.Gasolina*0.001f);
    }
}

[System.Serializable]
public class VelocidadPTW
{
   
    public float Kmh, Mph;

    [SerializeField]
    float _velocidad;

    public float Kmh_Max, Mph_Max;
    [SerializeField]
    float _velocidad_MAX;

    public float Velocidad
    {
        get
        {
            switch (TipoVelocidad)
            {
                case TipoVelocidad.UnidadesPorSegundo:
                    return _velocidad;

                case TipoVelocidad.Kmh:
                    return Kmh;
                case TipoVelocidad.Mph:
                    return Mph;

                default:
                    return _velocidad;
            }
        }
        // The value is treated as meters per second. Multiplying by 3.6 gives km/h, and by 2.237
        // gives mph, so a speed of 10 stores 36 and 22.37.
        set
        {
            _velocidad = value;
            Kmh = value * 3.6f;
            Mph = value * 2.237f;
        }
    }
    public float Velocidad_Raw { get { return _velocidad; } }
    public float Velocidad_MAX_Raw { get { return _velocidad_MAX; } }


    public float VelocidadMax
    {
        get
        {
            switch (TipoVelocidad)
            {
                case TipoVelocidad.UnidadesPorSegundo:
                    return _velocidad_MAX;

                case TipoVelocidad.Kmh:
                    return Kmh_Max;
                case TipoVelocidad.Mph:
                    return Mph_Max;

                default:
                    return _velocidad;
            }
        }
        set
        {
            _velocidad_MAX = value;
            Kmh_Max = value * 3.6f;
            Mph_Max = value * 2.237f;
        }
    }
    public TipoVelocidad TipoVelocidad = TipoVelocidad.Kmh;
    public float DistanciaRecorrida;
}

[System.Serializable]
public class DepositoFuelPTW
{
    public float Gasolina = 100;
    public float CapacidadMaxima = 100;
    public bool Empty { get { return Gasolina<=0; } }

    public void UpdateGasolina(float deltaDistanciaRecorrida)
    {
        // Fuel is spent one unit per unit of distance and floored at 0. For example, 100 − 30
        // leaves 70, and 100 − 130 leaves 0.
        Gasolina -= deltaDistanciaRecorrida;
        Gasolina = Gasolina < 0 ? 0 : Gasolina;
    }

    public void AddFuel(float litros)
    {
        Gasolina += litros;
        // Capped at capacity here, as in AddFuelMeters.
        Gasolina = Gasolina > CapacidadMaxima ? CapacidadMaxima : Gasolina;
    }
    public void AddFuelMeters(float metros)
    {
        // Adds the distance in meters, capped at capacity.
        Gasolina += metros;
        Gasolina = Gasolina > CapacidadMaxima ? CapacidadMaxima : Gasolina;
    }

    /// <summary>
    /// Esta función deberia usarse cada vez que el coche. suba a una superficie para inicializar el valor Fuel del coche
    /// </summary>
    /// <param name="FuelTank_Meters"></param>
    /// <param name="MaxFuelTank_CapacityinMeter"></param>
    public void SetFuel_inMeters(float FuelTank_Meters, float MaxFuelTank_CapacityinMeter)
    {
        // The capacity is set first, and the fuel value is then assigned as given, without being
        // capped to that capacity.
        SetFuelCapacity_inMeters(MaxFuelTank_CapacityinMeter);
        Gasolina = FuelTank_Meters;
      
    }
     void SetFuelCapacity_inMeters(float metros)
    {
        CapacidadMaxima = metros;
    }

}
