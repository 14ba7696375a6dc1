/*
 * Hides renderers under this object by their horizontal distance from the main camera. Start wraps
 * each child Renderer in a TreeOpti holding its x/z position, captured once. Every 16th Update,
 * the camera's x/z position is compared with each entry: renderers beyond distDraw are disabled,
 * and those within it are enabled again. isDraw mirrors the enabled state, so a renderer is
 * switched only when it crosses the threshold.
 */
using UnityEngine;
using System;
public class TreeOptimizator : MonoBehaviour {
	public class TreeOpti
	{
		public Renderer rend;
		public Vector2 vPos;
		public bool isDraw = true;

		public TreeOpti(Renderer r, Vector3 v)
		{
			rend = r;
			vPos.x = v.x;
			// Height is dropped: world z is stored in vPos.y, so the distance check ignores y.
			vPos.y = v.z;
		}
	}

	public TreeOpti[] trees;
	public float distDraw = 300;
	Vector2 vector = new Vector2(0,0);
	Transform camTr;
	int timer;
	Vector2 vPosCamera;

	void Start()
	{
		Renderer[] baseTrees = GetComponentsInChildren<Renderer>();
		trees = new TreeOpti[baseTrees.Length];
		for(int i=0;i< baseTrees.Length;i++)
		{
			trees[i] = new TreeOpti(baseTrees[i], baseTrees[i].transform.position);
		}
		camTr = Camera.main.transform;
	}

	void Update()
	{
		timer++;
		if (timer > 15)
		{
			timer = 0;
			vPosCamera.x = camTr.position.x;
			vPosCamera.y = camTr.position.z;
			for(int i=0;i< trees.Length;i++)
			{
				if (Distance(vPosCamera,trees[i].vPos) > distDraw)
				{
					if (trees[i].isDraw)
					{
						//remove
						trees[i].rend.enabled = false;
						trees[i].isDraw = false;	
					}						
				}
				else
				{
					if (!trees[i].isDraw)
					{
						//draw
						trees[i].rend.enabled = true;
						trees[i].isDraw = true;					
					}					
				}
			}
		}
	}

    public float Distance(Vector2 a, Vector2 b)
    {
		vector.x = a.x - b.x;
		vector.y = a.y - b.y;
        return (float)Math.Sqrt(vector.x * vector.x + vector.y * vector.y);
    }
}
