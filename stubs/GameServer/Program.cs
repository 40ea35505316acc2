// Stand-in of the game server: serves on PIXEL_HOST:PIXEL_PORT (127.0.0.1:9527) until killed.
using System;
using System.Threading;
using GameServerStub;

int port;
if (!int.TryParse(Environment.GetEnvironmentVariable("PIXEL_PORT"), out port))
{
    port = 9527;
}
new GameServer().Start(port, Environment.GetEnvironmentVariable("PIXEL_HOST"));
Thread.Sleep(Timeout.Infinite);
