/*
 * Shared WaitForSeconds objects that coroutines can yield again and again instead of allocating a
 * new one for each wait. Names encode the seconds: S_ means whole seconds and SP_ a fraction, as
 * in SP_2_5 for 0.25 and SP_01 for 0.01.
 */
using UnityEngine;

public class Wait {

	public static WaitForSeconds S_5 = new WaitForSeconds(5);
	public static WaitForSeconds SP_4 = new WaitForSeconds(0.4f);
	public static WaitForSeconds SP_5 = new WaitForSeconds(0.5f);
	public static WaitForSeconds SP_1 = new WaitForSeconds(0.1f);
	public static WaitForSeconds SP_2 = new WaitForSeconds(0.2f);
	public static WaitForSeconds SP_3 = new WaitForSeconds(0.3f);
	public static WaitForSeconds SP_2_5 = new WaitForSeconds(0.25f);
	public static WaitForSeconds S_1 = new WaitForSeconds(1);
	public static WaitForSeconds S_2 = new WaitForSeconds(2);
	public static WaitForSeconds S_4 = new WaitForSeconds(4f);
	public static WaitForSeconds SP_01 = new WaitForSeconds(0.01f);
	public static WaitForSeconds SP_05 = new WaitForSeconds(0.05f);
}
