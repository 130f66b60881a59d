/*
 * A Singleton subclass whose Start prints its hello text and then "test".
 */
using UnityEngine;

public class globs : Singleton<globs> {
	public string hello = "hello";

	// Use this for initialization
	public void Start () {
		print (hello);
		test ();
	}
	
	public void test()
	{
		print ("test");
	}
}
