using System;
using System.IO;
using UnityEngine;

// The host's part: the player runs in its own folder, with the scenes and prefabs that the engine
// would load, then reads player commands from standard input.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
Scenes.Register();
Player.LoadScene(args.Length > 0 ? args[0] : "startScene");
Player.Run(Console.In);
