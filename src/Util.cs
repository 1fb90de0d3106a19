/*
 * Shared enums and static helpers for the four grid directions, numbered up 0, left 1, down 2 and
 * right 3, so turning and inverting reduce to adding modulo 4. It also checks whether a unit is
 * still in play, totals layer counts into a line length and weights date fields into one integer.
 */
using UnityEngine;

public class Util : MonoBehaviour {

    public enum direction { up = 0, left = 1, down = 2, right = 3 }
    public enum relativeDirection { foward = 0, right = 1, backward = 2, left = 3 }

    /// <summary>
    /// none comes first, so it is the default value 0.
    /// </summary>
    public enum CauseOfDeath { none ,falling, damage, fire, eaten}

	public Util()
	{
	}

	public static Vector2 RotateVector2(float angle)
	{
		// Degrees become a unit vector, e.g. 90 gives about (0, 1).
		angle = angle * Mathf.Deg2Rad;
		
		return new Vector2 (Mathf.Cos(angle),Mathf.Sin(angle));
				
	}

	#region directions

	// retorna angulo en ccw
	public static float AngleBetweenDirections(direction  direction1, direction direction2)
	{
		float angle = 0;
		
		int d1 = (int)direction1;
		int d2 = (int)direction2;
		
		// Each enum step is 90 degrees; going backwards wraps through 360, e.g. right (3) to left
		// (1) gives 360 + (1 − 3)·90 = 180, so results run from 0 to 270.
		if (d1 <= d2)
		{
			angle = (d2 - d1)*90;
		}else
		{
			angle = 360 + (d2 - d1)*90;
		}
		
		return angle;
	}
	
	public static direction RelativeToAbsolute(direction direction1, relativeDirection direction2) {
		direction result = direction1;
        switch (direction2)
		{
            case relativeDirection.foward:
                result = direction1;
				break;
            case relativeDirection.right:
				result = (direction)(((int)direction1 + 1)%4);
				break;
            case relativeDirection.left:
				int tempResult = (int)direction1 - 1;
				// Subtracting one wraps 0 round to 3.
				if (tempResult == -1) {
					tempResult = 3;
				}
                result = (direction)tempResult;
				break;
            case relativeDirection.backward:
				result = (direction)(((int)direction1 + 2)%4);
				break;
		}
		return result;
	}

	#endregion

    public static bool isValidUnit(Unit u) {
	
        if (u == null)
        {
            return false;
        }

        if (u.outOfGame)
        {
            return false;
        }

        return true;

    }

    public static bool Opposite(Util.direction direction1, Util.direction direction2)
    {
        // Directions are opposite when they differ by 2 modulo 4; the +4 keeps the operand
        // non-negative, e.g. up (0) and down (2) give (0 − 2 + 4) % 4 = 2.
        return (((int)direction1 - (int)direction2 + 4)%4)==2;
    }

    public static int LineLength() {
        return TerrainBlockAppearance.numberOfLayers + UnitAppearance.numberOfLayers + UnitAppearance.numberOfLayers + 5;
    }

	public static Util.direction Invert(Util.direction directionToInvert) {
        // Adds 2 modulo 4, e.g. left (1) becomes right (3).
        return (Util.direction)(((int)directionToInvert + 2) % 4);
	}

    public static int convertDateTimeToInt(System.DateTime dateTime)
    {
        // Months are weighted as 30 days each.
        return dateTime.Second + dateTime.Minute * 60 + dateTime.Hour * 60 * 60 + dateTime.Day * 60 * 60 * 24 + dateTime.Month * 60 * 60 * 24 * 30 + dateTime.Year * 60 * 60 * 24 * 30 * 365;
    }

}
