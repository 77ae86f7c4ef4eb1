using Autodesk.Revit.UI;
using NLog;
using System;
using System.Collections.Generic;

namespace TordeLin
{
    /// <summary>
    /// Runs the model's public methods, queued by name, when Revit raises the external event. Each
    /// method takes the UIApplication.
    /// </summary>
    public class RevitEventHandler : IExternalEventHandler
    {
        private static readonly Logger Logger = NORRALINLoggerManager.ClassLogger();

        private readonly NORRALINModel model;
        private readonly Queue<string> methodNames = new Queue<string>();
        private RequestId request = RequestId.None;

        public RevitEventHandler(NORRALINModel model)
        {
            this.model = model;
            ExternalEvent = ExternalEvent.Create(this);
        }

        public ExternalEvent ExternalEvent { get; }

        public void EnqueueModelMethod(string methodName)
        {
            methodNames.Enqueue(methodName);
            if (request == RequestId.None)
            {
                request = RequestId.Request;
                ExternalEvent.Raise();
            }
        }

        public void Execute(UIApplication app)
        {
            while (methodNames.Count > 0)
            {
                string methodName = methodNames.Dequeue();
                try
                {
                    model.GetType().GetMethod(methodName).Invoke(model, new object[] { app });
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.InnerException ?? ex, "{methodName} failed", methodName);
                }
            }

            request = RequestId.None;
            model.EnableButtons = true;
        }

        public string GetName()
        {
            return "NORRALIN model methods";
        }
    }
}
