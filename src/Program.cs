/*
 * Constructing ApplicationStartService starts a new thread that runs HandleHID.StartHID, which
 * hands two fixed identifier strings and the name "SusbHID" to ExtUSB.RegisterDevice. The
 * component's transition methods accept every requested state change.
 */
using System;
using System.Threading;
using HP.ExtLib;
using HP.ExtLib.ResourceManager;

namespace RegisterSusbHID
{
  public class HandleHID
  {
    public void StartHID()
    {
        String VID = "10203";
        String PID = "5824";

        ExtUSB.RegisterDevice(VID, PID, "SusbHID");
    }
  }

    [ExtServiceComponent("RegisterSusbHID.ApplicationStartService")]
  internal class ApplicationStartService : IExtServiceComponent
  {

    public ApplicationStartService()
    {

        try
        {
            HandleHID usbHID = new HandleHID();
            // The constructor only starts the thread and returns without waiting for registration
            // to finish.
            Thread usbHIDThread = new Thread(new ThreadStart(usbHID.StartHID));
            usbHIDThread.Start();

        }
        catch (Exception ex)
        {
        }

    }

    /// <summary>
    /// Both transition methods return true for any state and context, so this component never
    /// refuses or fails a transition.
    /// </summary>
    public bool QueryTransition(  ServiceComponentState state, string context )
    {
        return true;
    }


    public bool TransitionTo( ServiceComponentState state, string context )
    {
        return true;
    }

  }


}
