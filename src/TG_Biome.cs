/*
 * Converts between the Biome enum and lower-case string ids, with one method for each direction.
 */
using UnityEngine;

public static class TG_Biome
{
    public enum Biome
    {
        NONE,
        SNOW,
        DESERT,
        PLAINS,
        FOREST,
        MOUNTAINS,
        GOVERNMENT,
        SWAMP,
        TEMPLE,
        CAUSEWAYED
    }

    public static Biome GetBiomeByID(string biome)
    {
        // Matching is exact and case-sensitive, so "Snow" fails. Any other string, including null,
        // "none" and "causewayed", yields NONE.
        if (biome == "snow")
        {
            return Biome.SNOW;
        }
        else if (biome == "desert")
        {
            return Biome.DESERT;
        }
        else if (biome == "plains")
        {
            return Biome.PLAINS;
        }
        else if (biome == "forest")
        {
            return Biome.FOREST;
        }
        else if (biome == "mountains")
        {
            return Biome.MOUNTAINS;
        }
        else if (biome == "government")
        {
            return Biome.GOVERNMENT;
        }
        else if (biome == "swamp")
        {
            return Biome.SWAMP;
        }
        else if (biome == "temple")
        {
            return Biome.TEMPLE;
        }
        return Biome.NONE;
    }

    public static string GetIDByBiome(Biome biome)
    {
        if (biome == Biome.SNOW)
        {
            return "snow";
        }
        else if (biome == Biome.DESERT)
        {
            return "desert";
        }
        else if (biome == Biome.PLAINS)
        {
            return "plains";
        }
        else if (biome == Biome.FOREST)
        {
            return "forest";
        }
        else if (biome == Biome.MOUNTAINS)
        {
            return "mountains";
        }
        else if (biome == Biome.GOVERNMENT)
        {
            return "government";
        }
        else if (biome == Biome.SWAMP)
        {
            return "swamp";
        }
        else if (biome == Biome.TEMPLE)
        {
            return "temple";
        }
        // NONE and CAUSEWAYED both reach this line and map to "none", so CAUSEWAYED read back
        // through GetBiomeByID comes out as NONE.
        return "none";
    }
}
