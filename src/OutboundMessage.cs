using System.Collections.ObjectModel;

namespace SYRIVO.Sdk.Messaging.InboundCapability
{
    /// <summary>
    /// Member for sending out messages
    /// </summary>
    public class OutboundMessage
    {
        private string messageId;
        private string url;
        private Collection<MessageDeliveryStatus> messageDeliveryStatuses;
        private string messageText;


        /// <summary>
        /// The message Id 
        /// </summary>
        public string MessageId
        {
            get
            {
                return messageId;
            }

            set
            {
                messageId = value;
            }
        }

        /// <summary>
        /// The url for sending and receiving notifications
        /// </summary>
        public string Url
        {
            get
            {
                return url;
            }

            set
            {
                url = value;
            }
        }

        /// <summary>
        /// The Message Delivery Statuses from the given message
        /// </summary>
        public Collection<MessageDeliveryStatus> MessageDeliveryStatuses
        {
            get
            {
                return messageDeliveryStatuses;
            }

            set
            {
                messageDeliveryStatuses = value;
            }
        }

        /// <summary>
        /// Uris of the recipients that are receiving the outbound message
        /// </summary>
        public Collection<string> RecipientUris
        {
            get
            {
                return recipientUris;
            }

            set
            {
                recipientUris = value;
            }
        }

        /// <summary>
        /// The actual message to be sent
        /// </summary>
        public string MessageText
        {
            get
            {
                return messageText;
            }

            set
            {
                messageText = value;
            }
        }

        /// <summary>
        /// Every OutboundMessage builds its own manager, which means its own service proxy and
        /// endpoint lookup, even when the object is only used to hold data.
        /// </summary>
        private MessagingInboundManager myMessagingInboundManager = new MessagingInboundManager();
        /// <summary>
        /// Field initializers run before any constructor body, so this field is always null when a
        /// constructor starts.
        /// </summary>
        private Collection<string> recipientUris = null;

        /// <summary>
        /// Constructor for the Outbound Message 
        /// </summary>
        public OutboundMessage()
        {
        }


        /// <summary>
        /// The constructor for the outbound message from the uri and the given message text
        /// </summary>
        /// <param name="uri">Recipients of the outgoing message</param>
        /// <param name="messageText">The message being sent to the recipients</param>
        public OutboundMessage(string uri, string messageText)
        {
            // Because the field starts as null, this branch always runs here and creates a new
            // collection through the property setter.
            if (recipientUris == null)
            {
                RecipientUris = new Collection<string>();
            }
            // The uri is added to the collection that the setter just assigned.
            recipientUris.Add(uri);
            MessageText = messageText;                       
        }


        /// <summary>
        /// The constructor for the outbound message from just the given message text
        /// </summary>
        /// <param name="messageText">The message being sent to the recipients</param>
        public OutboundMessage(string messageText)
        {
           // RecipientUris stays null with this constructor, so recipients must be set before the
           // message is sent.
           MessageText = messageText;     
        }

        /// <summary>
        /// The constructor for the outbound message from a collection of the given recipients uris and the given message text
        /// </summary>
        /// <param name="recipientUris">Recipients of the outgoing message</param>
        /// <param name="messageText">The message being sent to the recipients</param>
        public OutboundMessage(Collection<string> recipientUris, string messageText)
        {
            // This stores the caller's collection reference directly, so it is shared rather than
            // copied.
            RecipientUris = recipientUris;
            MessageText = messageText;            
        }

        /// <summary>
        /// This method updates the message delivery status of the message given the message id
        /// </summary>
        public void UpdateStatus()
        {
           // The message needs a MessageId, normally set by SendMessage, because the manager
           // validates it before calling the service. The previous statuses are replaced, not
           // merged.
           messageDeliveryStatuses = myMessagingInboundManager.GetMessageDeliveryStatuses(messageId);
        }
    }
}
