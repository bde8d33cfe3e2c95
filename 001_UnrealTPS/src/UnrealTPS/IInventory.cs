// Stand-in for the TPC Engine kit (author-modified; not in the tree): IInventory, the inventory interface CharacterInventory implements.
// Written from the scripts' calls.
namespace UnrealTPS
{
    public interface IInventory
    {
    }
}
