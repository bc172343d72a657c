/*
 * Signed-angle and percentage helpers.
 */
using UnityEngine;

public class CMath
{

    /// <summary>
    /// Vector3.Angle is unsigned (0 to 180), and the sign comes from the cross product's y; forward
    /// to right gives a cross of (0,1,0), so +90.
    /// </summary>
    public static float GetAngle(Vector3 angle1, Vector3 angel2)
    {
        float angle = Vector3.Angle(angle1, angel2);

        if (Vector3.Cross(angle1, angel2).y < 0)
        {
            angle = -angle;
        }
        return angle;
    }
    public static float GetPercentage(float number)
    {
        return 100 / number;
    }

    /// <summary>
    /// Integer division truncates: 15 percent of 50 is 750/100 = 7.
    /// </summary>
    public static int GetPercentage(int value, int percentageValue)
    {
        return (percentageValue * value) / 100;
    }

}
