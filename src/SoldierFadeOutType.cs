    /// <summary>
    /// Two soldier fade-out styles, OUT and FALLDOWN.
    /// </summary>
    public enum SoldierFadeOutType
    { 
        OUT,
        FALLDOWN
    }
