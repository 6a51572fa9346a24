/*
 * Opens a TCP connection to host and port at Start. Each LateUpdate then reads the waiting bytes
 * into a 4096-byte buffer and splits them into frames. Every frame starts with a two-byte length
 * that counts those two bytes, so only the payload after it goes into list_recv. A partial frame
 * stays at the front of the buffer for the next pass. Send writes raw bytes straight to the same
 * stream.
 */
using Core.Managers;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System;
public class ManagerSocket : UnityEngine.MonoBehaviour{
    public string host;
    public int port;
    TcpClient client;
    NetworkStream stream;
	byte[] buffer;
	int byte_count;
	List<byte[]> list_recv;
	void Awake()
	{
		buffer = new byte [4096];
		client = new TcpClient();
		list_recv = new List<byte[]>();
	}
	void Start()
	{
		client.Connect(host, port);
		stream =  client.GetStream();
	}
	void LateUpdate()
	{
		// Start threw before the stream was open: there is nothing to read.
		if (stream == null) return;
		while(stream.DataAvailable)
		{
			if (byte_count<buffer.Length)
			{
				int curCount = stream.Read(buffer, byte_count, buffer.Length-byte_count);
				byte_count+=curCount;
			}else{
				ParseRecvData();
			}
		}
		ParseRecvData();
    }
    void ParseRecvData()
    {
        int start = 0;
        while (byte_count - start >= 2)
        {
            UInt16 length = System.BitConverter.ToUInt16(buffer, start);
            // A length below 2 or above the buffer size cannot be a frame, so every buffered byte
            // is thrown away and reading starts over.
            if (length < 2 || length > buffer.Length)
            {
                byte_count = 0;
                return;
            }
            if (byte_count - start >= length)
            {
                byte[] s = new byte[length - 2];
                Array.Copy(buffer, start + 2, s, 0, length - 2);
                list_recv.Add(s);
                start += length;
            }
            else
            {
                break;
            }
        }
        if (start > 0)
        {
            Array.Copy(buffer, start, buffer, 0, byte_count - start);
            byte_count -= start;
        }
    }
    void OnDestroy()
    {
        client.Close();
    }
    public void Send(byte[] data)
    {
        stream.Write(data, 0, data.Length);
    }
}
