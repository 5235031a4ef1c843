    /// <summary>
    /// Resource categories: several image kinds, frames, sounds, nav faces and prefabs.
    /// </summary>
    public enum ResourceType
    {
        ITEM_IMG,
        BOSS_IMG,
        DRUM_IMG,
        CASTLE_IMG,
        TOWN_IMG,
        FRAME,
        SOUND,
        NAV_FACE,
        PREFAB,
    }
