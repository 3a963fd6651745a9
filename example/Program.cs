// The start: plays Unity's part. It loads the scene named on the command line, then reads commands
// from standard input until the input ends or the game quits:
//   hold AXIS VALUE   the axis reads VALUE from the next frame on
//   click X Y         one click at that screen point on the next frame
//   run N             N frames
//   screen            what the last frame showed
//   # ...             a comment
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main(string[] args){
		Scenes.register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "Race");
		string line;
		while(!Engine.Quitted && (line = Console.ReadLine()) != null){
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0 || w[0].StartsWith("#")){
				continue;
			}
			switch(w[0]){
			case "hold": Engine.Hold(w[1], number(w[2])); break;
			case "click": Engine.Click(number(w[1]), number(w[2])); break;
			case "run": Engine.Run((int)number(w[1])); break;
			case "screen": Console.Write(Engine.Report()); break;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		}
	}

	static float number(string s){
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
