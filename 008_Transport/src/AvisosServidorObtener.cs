/*
 * Fetches server notices and the pending-notice count over HTTP and reports results through
 * events. DameAvisos stores the caller's callbacks as the event handlers and calls MirarAvisos,
 * which posts the user id, history flag and page to the notices endpoint. AvisosOK parses the
 * '#'-separated reply, loads the notices and the logged-in profile's statistics, and raises
 * AvisoOK. MirandoAvisos blocks a second notices request until either response handler clears it.
 * NumeroAvisosPendientes follows the same pattern for the pending count and follower statistics.
 */
using PorralCore;

public class AvisosServidorObtener
{
    #region AVISOS
    public AvisosServidor Avisos = new AvisosServidor();
    public delegate void AvisosServidorDelegate(AvisosServidor AvisosServidor, bool PaginaInicial);
    public delegate void SinArgumentosDelegate();
    public delegate void IntDelegate(int numeroAvisosPendientes, EstadisticasFollowers Estadisticas);

    public event AvisosServidorDelegate AvisoOK;
    public event SinArgumentosDelegate AvisoKO;
    public event IntDelegate AvisoPendientesOK;
    public event SinArgumentosDelegate AvisoPendientesKO;

    public bool MirandoAvisos = false;
    bool Historico;
    public void MirarAvisos(bool Historico, int index, int NuemorElementos)
    {
        // While a request is in flight the call is dropped, but callbacks just stored by
        // DameAvisos still fire when that earlier response arrives.
        if (!MirandoAvisos)
        {
            MirandoAvisos = true;
            this.Historico = Historico;
            HTTPPTW xNet = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/DameAvisos.aspx");
            xNet.SetPaginador(index, NuemorElementos);
            xNet.AddField("IDS", Ologin.IDUsuario);
            xNet.AddField("His", Historico.ToStringPTW("1"));
            xNet.Send(true, AvisosOK, AvisosKO, null);
        }
    }

    public void NumeroAvisosPendientes(IntDelegate NumAvisosPendientesOK, SinArgumentosDelegate NumAvisosPendientesKO)
    {
        // Assigning with '=' from inside the class replaces every earlier subscriber, so only the
        // latest caller is notified.
        AvisoPendientesOK = NumAvisosPendientesOK;
        AvisoPendientesKO = NumAvisosPendientesKO;

        HTTPPTW xNet = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/DamenAvisosPendientes.aspx");
        xNet.AddField("IDS", Ologin.IDUsuario);
        xNet.Send(true, AvisosPendientesOK_SUB, AvisosPendientesKO_SUB, null);
    }

    private void AvisosPendientesKO_SUB(string result, HTTPPTW HTTPPTW)
    {
        if (AvisoPendientesKO != null) AvisoPendientesKO();
    }

    private void AvisosPendientesOK_SUB(string result, HTTPPTW HTTPPTW)
    {
        // Expected reply is "OK#<base64 count>#<base64 statistics XML>"; any other first field
        // goes to the KO callback, and a shorter OK reply throws on the missing index.
        string[] rs = result.Split('#');
        if (rs[0] == "OK")
        {
            int AvisosPendietnesNumero = rs[1].Decode64toString().ToInt(0);
            EstadisticasFollowers MisFollowers = new EstadisticasFollowers();
            MisFollowers.FromXML(rs[2].Decode64toString());

            if (AvisoPendientesOK != null) AvisoPendientesOK(AvisosPendietnesNumero, MisFollowers);
        }
        else
        {
            if (AvisoPendientesKO != null) AvisoPendientesKO();
        }
    }

    private void AvisosKO(string result, HTTPPTW HTTPPTW)
    {
        MirandoAvisos = false;
        if (AvisoKO != null) AvisoKO();
    }

    private void AvisosOK(string result, HTTPPTW HTTPPTW)
    {
        // The flag is cleared before parsing, so a reply that throws while being parsed still lets
        // the next request through.
        MirandoAvisos = false;
        string[] rs = result.Split('#');
        if (rs[0] == "OK")
        {
            Avisos.FromXML(rs[1].Decode64toString());

            // Each successful page also refreshes the logged-in user's statistics held in
            // Ologin.ProfileIconData.
            Ologin.ProfileIconData.Estadisticas.FromXML(rs[2].Decode64toString());
        }


        // AvisoOK is raised even when the reply is not OK; in that case Avisos keeps whatever it
        // held before.
        if (AvisoOK != null) AvisoOK(Avisos, HTTPPTW.PaginaInicial);
    }

    #endregion

    public void DameAvisos(bool Historico, AvisosServidorDelegate AvisoOK, SinArgumentosDelegate AvisoKO, int index, int numeroelementos)
    {
        // Replaces rather than adds handlers, so the notices from the next response reach only
        // these callbacks.
        this.AvisoOK = AvisoOK;
        this.AvisoKO = AvisoKO;
        MirarAvisos(Historico, index, numeroelementos);
    }
}
