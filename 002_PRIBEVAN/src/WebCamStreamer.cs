/*
 * Keeps a list of RemoteWebCamDevice wrappers, each labelled "Remote " plus the underlying device
 * name. Start and stop requests are looked up by that label and forwarded to the matching wrapper.
 * Unknown names return false or are ignored, and OnDisconnect stops every wrapper in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoteWebCamDevice
{
    public string name;
    public string internalName;
    public WebCamDevice device;
    public Color32[] imageBuffer;
    public Texture2D image;

    public RemoteWebCamDevice(WebCamDevice device)
    {
        // A device named "Cam" is listed as "Remote Cam". internalName keeps "Cam".
        this.name = "Remote " + device.name;
        this.internalName = device.name;
        this.device = device;
    }

    public void StartStream(int width, int height, int fps)
    {
        
    }

    public void StopStream()
    {
        
    }

    void CheckTextureChange()
    {
        
    }

    /// <summary>
    /// Returns the stored texture as is, which is null until something assigns it.
    /// </summary>
    public Texture2D GetImage()
    {
        return image;
    }
}

public class WebCamStreamer
{
    List<RemoteWebCamDevice> devices = new List<RemoteWebCamDevice>();

    public WebCamStreamer()
    {
       
    }

    public RemoteWebCamDevice[] Devices
    {
        get
        {
            // Returns a copy, so callers cannot add to or remove from the internal list.
            return devices.ToArray();
        }
    }

    RemoteWebCamDevice GetDevice(string deviceName)
    {
        foreach (var device in devices)
        {
            // Matches the prefixed display name, so a caller must pass "Remote Cam" rather than
            // "Cam". The first match wins.
            if (device.name == deviceName)
            {
                return device;
            }
        }
        return null;
    }

    public bool StartStream(string deviceName, int width, int height, int fps)
    {
        var device = GetDevice(deviceName);
        // An unknown name reports false instead of throwing.
        if (device == null)
           return false;

        device.StartStream(width, height, fps);
        return true;
    }

    public void StopStream(string deviceName)
    {
        var device = GetDevice(deviceName);
        if (device == null)
            return;
        device.StopStream();
    }

    public void OnDisconnect()
    {
        foreach (var device in devices)
        {
            device.StopStream();
        }
    }
}
