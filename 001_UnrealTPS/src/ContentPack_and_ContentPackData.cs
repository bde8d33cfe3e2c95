/*
 * Pairs a ContentPack with its ContentPackData; it has no behaviour.
 */
using MORPH3D.COSTUMING;
public class ContentPack_and_ContentPackData
{
    public ContentPack ContentPack;
    public ContentPackData ContentPackData;
}
