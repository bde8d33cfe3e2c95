// Stand-in for the program's web server (it can't be had): the running instances of published metaverses.
// In the author's system the instance manager (MIS, not in the program) starts an instance process
// ("-serversix -IDInstancia= -SlotIndex= -puertobase=", the program's server scene) and tells the web about it
// over the MeetusVerseWEB queue (MensajeCola_TomaInstanciaMetaverso: the instance's MetaversoInstanciaData);
// here whoever starts an instance (a test) reports it with InstanciaArrancada / InstanciaParada.
// EntrarenMetaverso.aspx (Varios.cs) then hands a user one of the metaverse's instances: the least used one.
using System;
using System.Linq;

namespace ProgramServerStub
{
    /// <summary>A running metaverse instance: its metaverse, its address and base port (4 UDP ports from there).</summary>
    public sealed class InstanciaMetaverso
    {
        public long Id;
        public long IDMetaverso;
        public string IP = "";
        public int PuertoBase;
        /// <summary>Users sent to this instance by EntrarenMetaverso.</summary>
        public int Entradas;
        public DateTime Inicio = DateTime.Now;

        /// <summary>The MetaversoInstanciaData node (MIDat) as MetaversoInstanciaData.FromXML reads it.</summary>
        public string ToXML(string nombreMetaverso, string url)
        {
            return new Nodos()
                .Add("N", nombreMetaverso)
                .Add("IDM", IDMetaverso)
                .Add("IDI", Id)
                // the instance server (machine): this stand-in knows one, number 1
                .Add("IDS", 1)
                .Raw(new Nodos().Add("UA", Entradas).Add("UT", Entradas).Add("TI", Inicio).Envolver("MIE"))
                .Raw(new Nodos().Add("url", url).Add("IP", IP).Add("Port", PuertoBase).Envolver("ConectMetaverse"))
                .Envolver("MIDat");
        }
    }

    public sealed partial class StubServer
    {
        /// <summary>
        /// An instance of a published metaverse is running at that address and base port (what the instance manager
        /// tells the web). The instance's id, or -1 when no metaverse of that id is published.
        /// </summary>
        public long InstanciaArrancada(long idMetaverso, string ip, int puertoBase)
        {
            lock (Lock)
            {
                if (!Estado.Metaversos.Values.Any(x => LongDe(Nodos.Leer(x, "ID")) == idMetaverso)) return -1;
                var i = new InstanciaMetaverso { Id = Estado.NuevoId(), IDMetaverso = idMetaverso, IP = ip, PuertoBase = puertoBase };
                Estado.Instancias.Add(i);
                return i.Id;
            }
        }

        /// <summary>The instance stopped (the instance manager's GoodBye): no more users are sent to it.</summary>
        public void InstanciaParada(long idInstancia)
        {
            lock (Lock) Estado.Instancias.RemoveAll(i => i.Id == idInstancia);
        }

        /// <summary>The published metaverse's XML with the least used of its running instances as its MIDat; null when none runs.</summary>
        string EntrarEnInstancia(string mv, long idMetaverso)
        {
            InstanciaMetaverso i = Estado.Instancias.Where(x => x.IDMetaverso == idMetaverso).OrderBy(x => x.Entradas).FirstOrDefault();
            if (i == null) return null;
            i.Entradas++;
            string midat = i.ToXML(Nodos.Leer(mv, "N") ?? "", Url);
            string viejo = Nodos.Leer(mv, "MIDat");
            if (viejo != null) return mv.Replace("<MIDat>" + viejo + "</MIDat>", midat);
            int fin = mv.LastIndexOf("</MVD>", StringComparison.Ordinal);
            return fin >= 0 ? mv.Insert(fin, midat) : mv + midat;
        }
    }
}
