/*
 * Holds command and carrier strings on an object requiring an Image and a Button. Start and
 * OnButtonClick are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;

namespace PK_Game
{
    [RequireComponent(typeof(Image),typeof(Button))]
	public class PKUIButton : GFMonoBehaviour
    {
		public string buttonCommond;
		public string carrier;

		Button button;

		void Start()
        {

		}

		public void OnButtonClick()
        {

		}
	}
}
