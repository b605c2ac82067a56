/*
 * Each frame, moves this trail object to the target's x and y at a fixed z of -1. It can also tint
 * the trail's first material from a hex color string.
 */
using UnityEngine;

public class Trailing : MonoBehaviour {
    
    public Transform target;

    public void SetRendererColor(string color)
    {
        TrailRenderer tempTrail = transform.GetComponent<TrailRenderer>();
        Color c = ViewTools.HexToColor(color);      //根据字符串返回颜色
        tempTrail.materials[0].SetColor("_TintColor", c);
    }
	private void Update () {
	
        if (target !=null)
        {
            transform.position = new Vector3(target.position.x, target.position.y, -1);
        }
	}
}
