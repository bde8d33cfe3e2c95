// The author's own code, missing from the tree, written from its callers (ObjetoVoxelInstancido, TipoObjetoVoxelPTW):
// Entity.DisabledPTW hides an ECS entity (the Disabled component, through the scene's entity manager).
using Unity.Entities;

public static class EntityExtensions
{
	public static void DisabledPTW(this Entity Entidad)
	{
		if (HelperCache.entityManager.Exists(Entidad))
		{
			HelperCache.entityManager.SetEnabled(Entidad, false);
		}
	}
}
