/*
 * Drives a three-item level menu from the arrow keys or the left stick, tinting the highlighted
 * item red every frame and loading a scene on confirm. menuposition is the one index both inputs
 * share, wrapping from 2 to 0 and from 0 to 2. The stick moves one step per push: canMove drops on
 * a move and comes back when the stick returns to centre or 0.2 seconds later. The Start_1 button
 * and Space both confirm, differing only in the static Controller flag they set before loading
 * scene 1.
 */
using UnityEngine;

public class ChooseLevel : MonoBehaviour
{

	public GameObject Level1;
	public GameObject Level2;
	public GameObject Back;
    int menuposition;
    private string LYAxis = "L_YAxis_1";
    public bool canMove = true;
	private string SelectButton = "Start_1";
	/// <summary>
	/// Static, so its value is still readable after Application.LoadLevel replaces this scene.
	/// </summary>
	public static bool Controller;
    float VerticalInput;
    private Menu selected;
    private enum Menu
    {
        Level1,
        Level2,
        Back,

    }
    
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.DownArrow))
        {
        

            menuposition++;
            
            
            
            if(menuposition>2)
            
            
			{
				menuposition=0;
                
			}

            selected = (Menu)menuposition;
             
        }
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            menuposition--;
            if(menuposition<0)
            {
				menuposition=2;
            }

            selected = (Menu)menuposition;
        }
        
        VerticalInput = Input.GetAxis(LYAxis);

        //if the stick is back at the neutral position the stick can be moved agaim
        if (VerticalInput == 0)
        {
            canMove = true;
        }

        //move the selection with the stick
        if (canMove)
        {
            
            
        			// Axis values beyond 0.7 either way count as a push, and a positive value
        			// moves down the list as the Down arrow does; e.g. from 2 a push gives 3,
        			// which wraps to 0.
        			if (VerticalInput > (0.7f))
                {

                    menuposition++;
                    canMove = false;
                    // Movement comes back after 0.2 seconds even if the stick is held, so holding
                    // it keeps scrolling about five items a second.
                    Invoke("activateCanMove", 0.2f);
                    if (menuposition > 2)
                    {
                        menuposition = 0;
                    }
                    selected = (Menu)menuposition;

                }

                if (VerticalInput < (-0.7f))
                {
                    
                    menuposition--;
                    canMove = false;
                    Invoke("activateCanMove", 0.2f);
                    
                    if (menuposition < 0)
                    {
                        menuposition = 2;
                    }
                    selected = (Menu)menuposition;

                }
        }
        // All three renderers are set each frame so that only one of them is red.
        switch (menuposition)
        {
            case 0:
                Level1.GetComponent<Renderer>().material.color = Color.red;
                Back.GetComponent<Renderer>().material.color = Color.white;
                Level2.GetComponent<Renderer>().material.color = Color.white;
                break;
            case 1:
                Level2.GetComponent<Renderer>().material.color = Color.red;
                Back.GetComponent<Renderer>().material.color = Color.white;
                Level1.GetComponent<Renderer>().material.color = Color.white;
                break;
            case 2:
                Back.GetComponent<Renderer>().material.color = Color.red;
                Level2.GetComponent<Renderer>().material.color = Color.white;
                Level1.GetComponent<Renderer>().material.color = Color.white;
                break;
        }
			if (Input.GetButtonDown (SelectButton))
			{
				// Item 0 loads scene 1; items 1 and 2 both load scene 0.
				switch (menuposition)
				{
				case 0:
					Controller=true;
					Application.LoadLevel(1);
					
					break;
				case 1:
					Application.LoadLevel(0);
					break;
				case 2:
					Application.LoadLevel(0);
					break;
				}
			}


			if(Input.GetKeyDown(KeyCode.Space))
        {
            switch (menuposition)
            {
                case 0:
                Controller=false;
						Application.LoadLevel(1);

						break;
                case 1:
                 Application.LoadLevel(0);
                     break;
                case 2:
                    Application.LoadLevel(0);
                     break;
            }
        }
    }

    void activateCanMove()
    {
        canMove = true;
    }

			
		
}
