/*
 * Overlap tests on sprite bounds; the circle tests treat each sprite's x size as its diameter.
 */
using UnityEngine;

public class SpriteCollider 
{
	public static bool IsCollided(SpriteRenderer sr1,SpriteRenderer sr2)
	{
		return sr1.bounds.Intersects(sr2.bounds);
	}
		
	/// <summary>
	/// Only checks whether the second sprite's centre lies in the first one's box.
	/// </summary>
	public static bool IsContains(SpriteRenderer sr1,SpriteRenderer sr2)
	{
		return sr1.bounds.Contains(sr2.bounds.center);
	}
	
	/// <summary>
	/// Fully inside when the centre distance is at most the difference of the radii; sizes 4 and 2
	/// give 1, so centres 0.5 apart count as inside.
	/// </summary>
	public static bool IsCircleOverlappedFully(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2) 
	{
		return  ((Mathf.Abs(spriteRenderer1.bounds.size.x - spriteRenderer2.bounds.size.x)) / 2) 
			>= Mathf.Sqrt(
	                (Mathf.Pow((spriteRenderer1.bounds.center.x - spriteRenderer2.bounds.center.x), 2)) 
		        +   
		            (Mathf.Pow((spriteRenderer1.bounds.center.y - spriteRenderer2.bounds.center.y), 2)));
	}
	
	/// <summary>
	/// Circles overlap when the centre distance is less than the sum of the radii; sizes 2 and 2
	/// with centres 1.5 apart overlap.
	/// </summary>
	public static bool IsCircleInCollision(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2) 
	{
		return Mathf.Abs(spriteRenderer1.bounds.size.x + spriteRenderer2.bounds.size.x)/2  
			>  
			Mathf.Sqrt(((Mathf.Pow((spriteRenderer2.bounds.center.x - spriteRenderer1.bounds.center.x), 2)) + 
				  (Mathf.Pow((spriteRenderer2.bounds.center.y - spriteRenderer1.bounds.center.y), 2))));
	}


	/// <summary>
	/// Boxes overlap when, on both axes, twice the centre gap is less than the sum of the sizes.
	/// </summary>
	public static bool IsBoxInCollision(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2) 
	{
		return
		    Mathf.Abs(spriteRenderer1.bounds.center.x - spriteRenderer2.bounds.center.x) * 2
			    < (spriteRenderer2.bounds.size.x + spriteRenderer1.bounds.size.x)
			    
			&& Mathf.Abs(spriteRenderer1.bounds.center.y - spriteRenderer2.bounds.center.y) * 2
			    < (spriteRenderer2.bounds.size.y + spriteRenderer1.bounds.size.y);
	}
}
