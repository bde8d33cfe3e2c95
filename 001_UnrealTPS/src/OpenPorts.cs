using Mono.Nat;
using PorralCore;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class OpenPorts : MonoBehaviour
    {
        /// <summary>
        /// Serialises DeviceFound: discovery can raise it for several routers at once, and only one
        /// handler may check and set Cancel at a time.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim locker = new System.Threading.SemaphoreSlim(1, 1);
        bool Salir = false;
        public InputField Screen;
        bool Cancel;
        public void OpenPorts_Click()
    {
            NatUtility.DeviceFound += DeviceFound;
            this.StartCoroutineAsync(AbrirPuertos());
        }

    public IEnumerator AbrirPuertos()
    {
        // Discovery and the wait loop run off the Unity main thread.
        Salir = false;
        yield return MultiHiloPTW.JumpBack;
        NatUtility.StartDiscovery();

        while (!Salir)
            yield return new WaitForEndOfFrame();
        // Back on the main thread, because Unity UI may only be touched from there.
        yield return MultiHiloPTW.JumpToUnity;
        Screen.text = DebugPort.Texto;
        Cancel = false;
    }
    private async void DeviceFound(System.Object sender, DeviceEventArgs args)
        {
            
            await locker.WaitAsync();
            try
            {
            // Only the first device found gets the mappings; later devices return here until the
            // coroutine ends and resets Cancel.
            if (Cancel)
            {
                return;
            }
            Cancel = true;

            INatDevice device = args.Device;

            DebugPort.WriteLine("Device found: {0}", device.NatProtocol);
            DebugPort.WriteLine("Type: {0}", device.GetType().Name);
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    // Ports 4444, 4445 and 4446, each mapped to the same external and internal
                    // number.
                    Mapping MAP = new Mapping(Protocol.Udp, 4444+i, 4444+i, 1024 * 1024 * 1024, "SIX3D");
                    await device.CreatePortMapAsync(MAP);
                    DebugPort.WriteLine("Mapping OK:");
                    DebugPort.WriteLine(MAP.ToString());
                }
            }
            catch (Exception e)
            {
                
                DebugPort.WriteLine("Error:" + e.Message);
            }
            Console.WriteLine("Done...");
            // Releases the wait loop in AbrirPuertos; it is set after a failure too, so the log
            // always reaches the screen.
            Salir = true;
            }
            finally
            {
                locker.Release();
            }
        }
    private void Update()
    {


    }

    public delegate void PuertosAbiertosDelegate(bool AbiertosPuertos, string OpenPortsText, string AllScreenLog_RTFText);

    /// <summary>
    /// Ports this program has mapped on the router in this session.
    /// </summary>
    static readonly System.Collections.Generic.HashSet<int> PuertosAbiertos = new System.Collections.Generic.HashSet<int>();

    public bool IsPortOpen(int Puerto)
    {
        lock (PuertosAbiertos) return PuertosAbiertos.Contains(Puerto);
    }

    /// <summary>
    /// Maps UDP ports PuertoBase .. PuertoBase+NumeroPuertos-1 on the first router found. OK is
    /// called with true once they are mapped; TimeOut with false when no router answers within
    /// SegundosTimeOut or a mapping fails. Both get the log written so far.
    /// </summary>
    public void AbrirPuertos(int PuertoBase, int NumeroPuertos, float SegundosTimeOut, PuertosAbiertosDelegate OK, PuertosAbiertosDelegate TimeOut)
    {
        DebugPort.Clear();
        bool Terminado = false;
        bool Abiertos = false;
        EventHandler<DeviceEventArgs> Encontrado = null;
        Encontrado = async (sender, args) =>
        {
            NatUtility.DeviceFound -= Encontrado;
            try
            {
                for (int i = 0; i < NumeroPuertos; i++)
                {
                    Mapping MAP = new Mapping(Protocol.Udp, PuertoBase + i, PuertoBase + i, 1024 * 1024 * 1024, "SIX3D");
                    await args.Device.CreatePortMapAsync(MAP);
                    lock (PuertosAbiertos) PuertosAbiertos.Add(PuertoBase + i);
                    DebugPort.WriteLine("Mapping OK: " + MAP.ToString());
                }
                Abiertos = true;
            }
            catch (Exception e)
            {
                DebugPort.WriteLine("Error:" + e.Message);
            }
            Terminado = true;
        };
        NatUtility.DeviceFound += Encontrado;
        NatUtility.StartDiscovery();
        StartCoroutine(EsperarPuertos(() => Terminado, () => Abiertos, SegundosTimeOut, OK, TimeOut, () => NatUtility.DeviceFound -= Encontrado));
    }

    IEnumerator EsperarPuertos(Func<bool> Terminado, Func<bool> Abiertos, float SegundosTimeOut, PuertosAbiertosDelegate OK, PuertosAbiertosDelegate TimeOut, Action Quitar)
    {
        float Inicio = Time.realtimeSinceStartup;
        while (!Terminado() && Time.realtimeSinceStartup - Inicio < SegundosTimeOut)
            yield return null;
        Quitar();
        if (Abiertos())
        {
            if (OK != null) OK(true, DebugPort.Texto, DebugPort.Texto);
        }
        else
        {
            if (!Terminado()) DebugPort.WriteLine("No UPnP router answered in " + SegundosTimeOut + " s");
            if (TimeOut != null) TimeOut(false, DebugPort.Texto, DebugPort.Texto);
        }
    }
}
public static class DebugPort
{

    public static string Texto;

    /// <summary>
    /// This machine's IPv4 address on the local network (127.0.0.1 when it has none).
    /// </summary>
    public static string LocalIP
    {
        get
        {
            try
            {
                foreach (var ip in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(ip))
                        return ip.ToString();
                }
            }
            catch (Exception)
            {
            }
            return "127.0.0.1";
        }
    }
    internal static void WriteLine(string v, object obj = null)
    {
        if (obj != null)
        {
            Texto+=string.Format(v, obj)+System.Environment.NewLine ;
        }
        else
            Texto += v + System.Environment.NewLine;
    }

    /// <summary>
    /// When obj is null the other arguments are ignored and v is written as is.
    /// </summary>
    internal static void WriteLine(string v, object obj, object obj1, object obj2)
    {
        if (obj != null)
        {
            Texto+=string.Format(v, obj, obj1, obj2)+System.Environment.NewLine;

        }
        else
            Texto += v + System.Environment.NewLine;
    }
    public static void Clear()
    {
        Texto = "";
    }
}
#if false // second copy of MsgboxButtons, MsgboxButtonsPulsado, MsgboxIcon; they are built from 008_Transport/src/Network.cs
public enum MsgboxButtons
    {
        OK,
        OK_Cancel,
        Yes_No,
        NoButton,
        Cancel

    }

    public enum MsgboxButtonsPulsado
    {
        OK_Yes,

        Cancel_No
    }
    public enum MsgboxIcon
    {
        Info,
        Warning,
        Error,
        Question
    }
#endif
