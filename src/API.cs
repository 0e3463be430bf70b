/*
 * On start, serializes a fixed id, level and score into a JSON body, posts it through WWW with a
 * content-type header, waits for the reply and logs its text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MiniJSON;

public class API : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		var dat = new Dictionary<string, object>();
		dat.Add("fid", "100000000000001");
		dat.Add("level", "2");
		dat.Add("score", "300");

		var headers = new Dictionary<string, string>();
		headers.Add("content-type", "json");

		var w = new WWW("http://games.example/candy/score", Encoding.UTF8.GetBytes(Json.Serialize(dat)), headers);
		yield return w;
		Debug.Log(w.text);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
