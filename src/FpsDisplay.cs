using UnityEngine;

public class FpsDisplay:MonoBehaviour
{
	
	private float Fpsds;   //平滑后的帧间隔
	
	//update 不断更新
	void Update()
	{
		// Exponential average with weight 0.1. It starts at 0, so the first reading is a tenth of
		// the real interval and fps shows ten times too high at first.
		Fpsds += (Time.deltaTime - Fpsds) * 0.1f;
	}

	//为了使能够在屏幕上显示，试用OnGUI
	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;   //重新获取屏幕的高度和宽度
		//新建GUIStyle;
		GUIStyle style = new GUIStyle();
		//新建矩形
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		//获得GUIStyle 对其赋值;
		style.alignment = TextAnchor.UpperLeft;   //返回到Fps的左上角
		// Integer division: a 1080-pixel screen gives font size 21.
		style.fontSize = h * 2 / 100;    //设置字体的大小
		style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);    //设置Fps显示字体颜色
		//显示在box中
		float msec = Fpsds * 1000.0f;   //将数值还原
		float fps = 1.0f / Fpsds;
		string text = string.Format("{0:000.0} ms {1:000.} fps", msec, fps);   //格式化一个字符串；
		GUI.Label(rect, text, style);    //将文字显示到矩形框中，设置格式化。
	}
}
