/*
 * A service behavior, applied as an attribute, that installs an error handler on the host. The
 * constructor stores only the handler type. When the host applies dispatch behaviors,
 * ApplyDispatchBehavior creates one instance and adds that same instance to the host's channel
 * dispatchers, so they all share it. The binding-parameter and validation hooks do nothing.
 */
namespace CalvivoTclWebService {
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.ServiceModel.Dispatcher;
    using System.ServiceModel.Description;
    using System.ServiceModel.Channels;
    using System.Collections.ObjectModel;
    using System.Runtime;
    using System.Data.Sql;

    using System.Xml.Serialization;
    using System.ComponentModel;
    using Microsoft.Win32;
    using CalvivoTcl;
    using TalteNia;

    internal class CalvivoTclSvcCustomAttribute : System.Attribute, System.ServiceModel.Description.IServiceBehavior
    {
        /// <summary>
        /// The type is checked only when ApplyDispatchBehavior runs, not in the constructor. It
        /// needs a public parameterless constructor and must implement IErrorHandler.
        /// </summary>
        private Type errorHandlerType;        
        public CalvivoTclSvcCustomAttribute(Type errorHandlerType)
        {
            this.errorHandlerType = errorHandlerType;
        }
        public void AddBindingParameters(ServiceDescription serviceDesc, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }
        public void ApplyDispatchBehavior(ServiceDescription serviceDesc, ServiceHostBase serviceHostBase)
        {
            IErrorHandler errorHandler;

            try
            {
                // A type without a public parameterless constructor raises MissingMethodException.
                // A type that does not implement IErrorHandler fails the cast with
                // InvalidCastException. Both are rethrown as ArgumentException, keeping the
                // original as the inner exception.
                errorHandler = (IErrorHandler)Activator.CreateInstance(errorHandlerType);
            }
            catch (MissingMethodException e)
            {
                throw new ArgumentException("The errorHandlerType specified in the ErrorBehaviorAttribute constructor must have a public empty constructor.", e);
            }
            catch (InvalidCastException e)
            {
                throw new ArgumentException("The errorHandlerType specified in the ErrorBehaviorAttribute constructor must implement System.ServiceModel.Dispatcher.IErrorHandler.", e);
            }

            // The handler is created once, before the loop, so each dispatcher holds a reference
            // to the same object.
            foreach (ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                ChannelDispatcher channelDispatcher = channelDispatcherBase as ChannelDispatcher;
                channelDispatcher.ErrorHandlers.Add(errorHandler);
            }
        }
        public void Validate(ServiceDescription serviceDesc, ServiceHostBase serviceHostBase)
        {
        }
    }
}
