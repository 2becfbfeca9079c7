using UnityEngine;

public class Quit : MonoBehaviour {
   // Update is called once per frame
   void Update () {
      // Polled every frame; holding Escape quits the built player.
      if(Input.GetKey("escape")){
         Application.Quit();
      }
   }
}
