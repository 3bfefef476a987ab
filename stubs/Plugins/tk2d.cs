// Stand-in for the 2D Toolkit (tk2d) plug-in: the sprite collection type that tk2dRuntime.ISpriteCollectionForceBuild names.
public class tk2dSpriteCollectionData
{
}
