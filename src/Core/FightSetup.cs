using System;

namespace Core
{
    /// <summary>
    /// One fight of the map; GameManager keeps a list of them.
    /// </summary>
    [Serializable]
    public class FightSetup
    {
    }
}
