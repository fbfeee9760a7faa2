/*
 * Pairs a mission ball's point count with its star price.
 */
using Script.Customize;

public class MissionBall
{
	public int points;

	public int priceByStar;

	public MissionBall(int points, int priceByStar)
	{
		this.points = points;
		this.priceByStar = priceByStar;
	}
}
