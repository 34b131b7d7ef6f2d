/*
 * Draws one two-point 3D Vectrosity line between a start and an end position, coloured by whether
 * the path is a move or an attack. Awake creates the line, so UpdateLine and the enable and
 * disable handlers rely on Awake having run first.
 */
using System;
using UnityEngine;
using Vectrosity;

public class PathDrawer : MonoBehaviour
{
    public enum Mode
    {
        MOVE = 0,
        ATTACK = 1,
    }

    private VectorLine line;

    public Color MoveColor;

    public Color AttackColor;

    public float Width;

    private void Awake()
    {
        var points = new[] {Vector3.zero, Vector3.zero};
        line = VectorLine.SetLine3D(Color.red, points);
        line.joins = Joins.Weld;
        line.SetWidth(Width);
        line.layer = 0;
    }

    public void UpdateLine(Mode mode, Vector3 begin, Vector3 end)
    {

        switch (mode)
        {
            case Mode.MOVE:
                line.SetColor(MoveColor);
                break;
            case Mode.ATTACK:
                line.SetColor(AttackColor);
                break;
            default:
                // Any value outside the two defined modes throws before the points change, so the
                // previous path stays drawn.
                throw new ArgumentOutOfRangeException();
        }
        
        line.points3[0] = begin;
        line.points3[1] = end;
        line.Draw3DAuto();
    }

    void OnEnable()
    {
        line.active = true;
    }

    void OnDisable()
    {
        line.active = false;
    }
}
