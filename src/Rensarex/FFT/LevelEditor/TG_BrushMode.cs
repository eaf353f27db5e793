/*
 * Lists the level editor's brush modes, with NONE as the first value.
 */
namespace Rensarex.FFT.LevelEditor
{
    public enum TG_BrushMode
    {
        NONE,
        SLOPE,
        FLATTEN,
        EXTRUDE,
        PAINT,
        PLACE_PROPS,
        DELETE_PROPS,
        PLACE_ADD_ENTITIES,
        DELETE_SPAWN_POINT
    }
}
