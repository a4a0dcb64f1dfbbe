/*
 * Holds shared state for sending events through a Mixpanel client: a blocking queue of actions, a
 * task slot for running them, and identity and timing fields that the constructor sets to
 * defaults. SendEventActionWrapper pairs an event name with string properties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mixpanel;

internal class TelemetryHelper
{
    public BlockingCollection<Action> actionsToExecute = new BlockingCollection<Action>();
 
    public Task actionExecutor;
 
    public MixpanelClient mixpanelClient;

    public string analyticsId;

    public bool bIsInitialized;

    public string savedUserId;

    public int TIMEOUT;

    public TelemetryHelper()
    {
        analyticsId = "Unknown";
        bIsInitialized = false;
        savedUserId = "";
        TIMEOUT = 100;        
    }
}

internal class SendEventActionWrapper
{
    public string eventName;

    public Dictionary<string, string> properties;
}
