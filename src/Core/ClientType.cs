namespace Britetia.Core;

/// <summary>The game client G-Earth is connected through. Shockwave is the Origins client.</summary>
public enum ClientType { Unknown, Flash, Unity, Nitro, Shockwave }

public static class ClientTypeExtensions
{
    public static bool IsModern(this ClientType clientType) => clientType != ClientType.Shockwave;
}

public enum Directions { North = 0, NorthEast = 1, East = 2, SouthEast = 3, South = 4, SouthWest = 5, West = 6, NorthWest = 7 }
