using System.Linq;
using UnityEngine;

public partial class GalaxyController
{
    /// <summary>Map cells reserved per mission system, which leaves room between the systems.</summary>
    private const int CELLS_PER_SYSTEM = 2;
    private const int RESERVED_CELL = 2;

    /// <summary>
    /// Reserves the free map cells closest to referencedCoords in the shape of the mission's route
    /// (a block, a band along X, or a diagonal band) and returns them; they are marked
    /// RESERVED_CELL, so later missions do not take them. Routes grow toward the matrix origin, away
    /// from the starting corner. A story mission moves referencedCoords to the far end of its cells,
    /// where the next story mission continues.
    /// </summary>
    private CoordsLocal[] reserveOnMatrixForMission(ref int[,] mapMatrix, ref CoordsLocal referencedCoords, int systemsCount, QuestMapRouteType mapType, bool freeRoam)
    {
        var matrix = mapMatrix;
        var start = referencedCoords;
        var reserved = Enumerable.Range(0, MAP_MATRIX_SIZE * MAP_MATRIX_SIZE)
            .Select(index => new CoordsLocal(index % MAP_MATRIX_SIZE, index / MAP_MATRIX_SIZE))
            .Where(cell => cell.isFree(matrix))
            .OrderBy(cell => RouteDistance(cell.x - start.x, cell.y - start.y, mapType))
            .ThenBy(_ => Random.value)
            .Take(systemsCount * CELLS_PER_SYSTEM)
            .ToArray();

        foreach (var cell in reserved)
            mapMatrix[cell.x, cell.y] = RESERVED_CELL;

        if (!freeRoam && reserved.Length > 0)
            referencedCoords = reserved.OrderBy(cell => cell.x + cell.y).First();

        return reserved;
    }

    /// <summary>Distance of a cell offset from the route's start, stretched by the route shape.</summary>
    private static float RouteDistance(int dx, int dy, QuestMapRouteType mapType)
    {
        // Cells back toward the starting corner count triple, so routes run toward the origin.
        float ax = Mathf.Abs(dx) * (dx > 0 ? 3 : 1);
        float ay = Mathf.Abs(dy) * (dy > 0 ? 3 : 1);

        switch (mapType)
        {
            case QuestMapRouteType.LINE_X:
                return ax + 4 * ay;
            case QuestMapRouteType.DIAGONAL:
                return ax + ay + 4 * Mathf.Abs(ax - ay);
            default:
                return Mathf.Max(ax, ay);
        }
    }
}
