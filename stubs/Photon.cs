// Stand-in for Photon PUN (a game server and its client): a plain stand-in, not Photon. Two processes on
// this machine make one room: the first to ask PhotonNetwork anything listens on 127.0.0.1 at the port in
// PHOTON_STANDIN_PORT (5055 when unset) and is the master client; the second connects to it. An RPC
// travels as its method name and typed arguments and runs on the engine's main thread in PhotonView.Update.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public static class PhotonNetwork
{
    static bool joined, master;
    static BinaryWriter writer;
    internal static readonly ConcurrentQueue<Tuple<string, object[]>> inbox = new ConcurrentQueue<Tuple<string, object[]>>();

    public static bool isMasterClient
    {
        get
        {
            Join();
            return master;
        }
    }

    // For tests: a room with no network, as the master or not; RPCs to Others then go nowhere.
    public static void UseNoNetwork(bool asMaster)
    {
        joined = true;
        master = asMaster;
        writer = null;
    }

    // The master waits here for the second player, as the lobby loads the level only with two in the room.
    static void Join()
    {
        if (joined) return;
        joined = true;
        int port;
        if (!int.TryParse(Environment.GetEnvironmentVariable("PHOTON_STANDIN_PORT"), out port)) port = 5055;
        TcpClient peer;
        var listener = new TcpListener(IPAddress.Loopback, port);
        try
        {
            listener.Start();
            master = true;
        }
        catch (SocketException)
        {
            master = false;
        }
        if (master)
        {
            Console.WriteLine("[photon] room open on port " + port + ", waiting for the second player");
            peer = listener.AcceptTcpClient();
            listener.Stop();
        }
        else
        {
            peer = new TcpClient();
            peer.Connect(IPAddress.Loopback, port);
        }
        Console.WriteLine("[photon] two players in the room; this one is " + (master ? "the master client" : "not the master client"));
        NetworkStream stream = peer.GetStream();
        writer = new BinaryWriter(stream);
        new Thread(() => Receive(new BinaryReader(stream))) { IsBackground = true }.Start();
    }

    internal static void Send(string method, object[] args)
    {
        if (writer == null) return;
        writer.Write(method);
        writer.Write(args.Length);
        foreach (object a in args)
        {
            if (a is byte) { writer.Write((byte)0); writer.Write((byte)a); }
            else if (a is int) { writer.Write((byte)1); writer.Write((int)a); }
            else { writer.Write((byte)2); writer.Write((string)a); }
        }
        writer.Flush();
    }

    static void Receive(BinaryReader r)
    {
        try
        {
            while (true)
            {
                string method = r.ReadString();
                var args = new object[r.ReadInt32()];
                for (int i = 0; i < args.Length; i++)
                {
                    byte type = r.ReadByte();
                    if (type == 0) args[i] = r.ReadByte();
                    else if (type == 1) args[i] = r.ReadInt32();
                    else args[i] = r.ReadString();
                }
                inbox.Enqueue(Tuple.Create(method, args));
            }
        }
        catch (IOException)
        {
            Console.WriteLine("[photon] the other player left the room");
        }
    }
}

public class PhotonView : MonoBehaviour
{
    // All runs the call here at once and sends it to the other; Others only sends it.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.All) Execute(methodName, parameters);
        PhotonNetwork.Send(methodName, parameters);
    }

    void Update()
    {
        Tuple<string, object[]> call;
        while (PhotonNetwork.inbox.TryDequeue(out call)) Execute(call.Item1, call.Item2);
    }

    // Runs the [PunRPC] method of that name among this object's components. A method whose only parameter
    // is an array takes all the arguments as that array.
    void Execute(string methodName, object[] args)
    {
        foreach (Component c in gameObject.components)
        {
            var m = StandInEngine.Method(c.GetType(), methodName, 1) ?? StandInEngine.Method(c.GetType(), methodName, args.Length);
            if (m == null || !m.IsDefined(typeof(PunRPC), true)) continue;
            var ps = m.GetParameters();
            object[] callArgs = args;
            if (ps.Length == 1 && ps[0].ParameterType.IsArray && !(args.Length == 1 && ps[0].ParameterType.IsInstanceOfType(args[0])))
            {
                Array arr = Array.CreateInstance(ps[0].ParameterType.GetElementType(), args.Length);
                Array.Copy(args, arr, args.Length);
                callArgs = new object[] { arr };
            }
            StandInEngine.Invoke(m, c, callArgs);
            return;
        }
    }
}
