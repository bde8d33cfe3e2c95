// The author's own code, missing from the tree, written from its callers: the timing of a Six
// (saved as its number: RealTime 0, Inmediato 1, AdapPathsTime 2, TimetoBiger 3) and the state of an
// asynchronous path run (PathAsincrono).
namespace MeshMakerPTW
{
	public enum TimingSixType
	{
		RealTime = 0,
		Inmediato = 1,
		AdapPathsTime = 2,
		TimetoBiger = 3,
	}

	public enum EstadoPathAsincrono
	{
		Normal,
		Ejecutandose,
		Parado,
		Terminado,
	}
}
