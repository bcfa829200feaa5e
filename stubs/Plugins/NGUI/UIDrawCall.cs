// Stand-in for NGUI's UIDrawCall: only the render queue the game reads; no draw call is ever made.
public class UIDrawCall
{
	public int renderQueue;
}
