/*
 * Turns exceptions thrown by service operations into HTTP error replies and logs them.
 * ProvideFault unwraps the exception, picks a status code and description, and builds a reply only
 * when the program runs as a web service; otherwise it leaves the message as given. HandleError
 * then prints the exception. MySelector answers every message with an empty operation name.
 */
namespace CalvivoTclWebService
{
    using System;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using System.ServiceModel.Dispatcher;
    using System.ServiceModel.Description;
    using System.ServiceModel.Channels;
    using CalvivoTcl;

    public class MySelector : IDispatchOperationSelector
    {
        public string SelectOperation(ref System.ServiceModel.Channels.Message message)
        {            
            // The message is never read, so every request gets the same empty operation name
            // whatever its content.
            return String.Empty;
        }
    }

    public class CalvivoSvcErrorHandler : IErrorHandler
    {
        public void ProvideFault(Exception error, MessageVersion ver, ref System.ServiceModel.Channels.Message message)
        {            
            // Mono hands the operation's exception over wrapped in the invoker's TargetInvocationException.
            if (error is System.Reflection.TargetInvocationException && error.InnerException != null) { error = error.InnerException; }
            string strErrStatus = error.Message;
            // These defaults hold for any exception other than CalvivoTclWebException: status 500
            // with the exception's own message as the description.
            HttpStatusCode statusCode = HttpStatusCode.InternalServerError;

            // A CalvivoTclWebException carries its own status. For example, a 404 and its
            // description replace both the 500 and the raw message.
            if (error is CalvivoTclWebException)
            {                
                CalvivoTclWebException calvivoEx = (CalvivoTclWebException)error;
                statusCode = calvivoEx.StatusCode;
                strErrStatus = calvivoEx.StatusDescription;
            }          

            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService)
            {
                // The context is null outside an HTTP operation call, so it is set only when
                // present.
                if (WebOperationContext.Current != null)
                {
                    WebOperationContext.Current.OutgoingResponse.StatusCode = statusCode;
                    WebOperationContext.Current.OutgoingResponse.StatusDescription = strErrStatus;
                }
                // The reply carries the status itself; Mono does not take it from the context.
                message = System.ServiceModel.Channels.Message.CreateMessage(ver, null);
                // The reply has a null body, so the client gets only the status line and
                // description.
                message.Properties[HttpResponseMessageProperty.Name] = new HttpResponseMessageProperty { StatusCode = statusCode, StatusDescription = strErrStatus };
            }
        }

        public bool HandleError(Exception error)
        {
            Util.PrintException(error);

            // Returning true tells WCF the error has been handled, so it does not abort the
            // session or channel.
            return true;
        }
    }
}
