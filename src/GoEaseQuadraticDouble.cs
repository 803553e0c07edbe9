/*
 * Quadratic easing in double precision. Each method takes elapsed time t, start value b, total
 * change c and duration d.
 */
using UnityEngine;

public static class GoEaseQuadraticDouble 
{
	public static double EaseIn( double t, double b, double c, double d )
	{
		// t is first normalised by d. For example, t=1, d=2, c=10, b=0 gives 10*0.25 = 2.5.
		return c * ( t /= d ) * t  + b;
	}
	
	
	public static double EaseOut( double t, double b, double c, double d )
	{
		return -c * ( t /= d ) * ( t - 2 ) + b;
	}
	
	
	public static double EaseInOut( double t, double b, double c, double d )
	{
		// Splits at half of d: the first half accelerates through c/2 and the second half
		// decelerates through the rest.
		if( ( t /= d / 2f) < 1f )
			return c / 2f * t * t + b;
		return -c / 2f * ( ( --t ) * ( t - 2f ) - 1f ) + b;
	}
}
