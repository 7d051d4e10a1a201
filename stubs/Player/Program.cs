// The host program: the Unity player on the phone, as a console program (see GamePlayer).
using System;
using UnityStubs;

namespace MiniGamePlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var player = new GamePlayer(Console.Out);
            player.Start();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!player.Execute(line))
                {
                    break;
                }
            }
            Host.ApplicationQuit();
            Console.Out.Flush();
            return 0;
        }
    }
}
