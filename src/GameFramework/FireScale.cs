/*
 * Grows and shrinks a column of flame pieces. Start clones the spilke prefab height times,
 * parenting each clone to the previous piece so they form a nested chain above the first child.
 * FixedUpdate moves every piece from the second clone on toward local y 0.8 or back to 0. The
 * shared scaleStatus flips only when the last piece reaches its end.
 */
using BaseFramework;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
    public class FireScale : MonoBehaviour
    {
		public GameObject spilke;
		private GameObject obj;
		public int height=5;
		public float speedX = 1f;

		private List<bool> moveStatus = new List<bool>();

		private List<GameObject> splikes = new List<GameObject>();

		private bool scaleStatus = true;
        
		void Start()
		{		
			splikes.Add (transform.GetChild (0).gameObject);

			moveStatus.Add (false);
			moveStatus.Add (false);

			for (int i = 0; i < height; i++) 
			{
				obj = Object.Instantiate (spilke, transform.position, transform.rotation);
				obj.transform.SetParent (splikes [i].transform);

				 
				// The first clone sits 0.8 above the child and is never moved afterward; later
				// clones start at their parent's position. Offsets add along the chain, so a fully
				// raised column with height 5 reaches 5 x 0.8 = 4 units above the child.
				if (i == 0) {
					obj.transform.localPosition = new Vector3 (0, 0.8f, 0);
				} else {
					obj.transform.localPosition = new Vector3 (0, 0, 0);
				}
				splikes.Add (obj);

                moveStatus.Add(true);

            }
		}
        

        void Update()
        {

        }

        void FixedUpdate()
        {
            for (int i = 2; i < splikes.Count; i++)
            {
                if (scaleStatus)
                {
                    moevUpFire(i);
                }
                else
                {
                    moevDownFire(i);
                }
            }
        }

		public void moevUpFire(int index){
			splikes [index].transform.localPosition = Vector3.MoveTowards (splikes [index].transform.localPosition,new Vector3(splikes [index].transform.localPosition.x,0.8f,0), Time.deltaTime * speedX);
			if (index == splikes.Count - 1) {
				if (splikes [index].transform.localPosition.y >= 0.8f) {
                    scaleStatus = false;
				}
			} 
		}

        public void moevDownFire(int index)
        {
            splikes[index].transform.localPosition = Vector3.MoveTowards(splikes[index].transform.localPosition, new Vector3(splikes[index].transform.localPosition.x, 0, 0), Time.deltaTime * speedX);
            if (index == splikes.Count - 1)
            {
                if (splikes[index].transform.localPosition.y <= 0)
                {
                    scaleStatus = true;
                }
            }
        }
		
	}
}
