/*
 * Sets Time.timeScale while a number key from 1 to 9 is held, from 0.01 on key 1 through 1 on key
 * 5 up to 10 on key 9. The scale stays after the key is released, and if several keys are held,
 * the highest-numbered key wins because it is checked last.
 */
using UnityEngine;

[ExecuteInEditMode]

public class SlowTime : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {

	    if (Input.GetKey("1"))
	        Time.timeScale = 0.01f;
	
	    if (Input.GetKey("2"))
	        Time.timeScale = 0.1f;
	    
	    if (Input.GetKey("3"))
	        Time.timeScale = 0.3f;
	    
	    if (Input.GetKey("4"))
	        Time.timeScale = 0.5f;
	
	    if (Input.GetKey("5")) 
	        Time.timeScale = 1f;
	
	    if (Input.GetKey("6"))
	        Time.timeScale = 2f;
	    
	    if (Input.GetKey("7"))
	        Time.timeScale = 3f;
	    
	    if (Input.GetKey("8"))
	        Time.timeScale = 5f;
	    
	    if (Input.GetKey("9"))
	        Time.timeScale = 10f;
        
	}
}
