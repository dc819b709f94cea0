using System.Xml.Serialization;


namespace SYRIVO.Sdk.Messaging.InboundCapability
{
    /// <summary>
    /// Contains the status of a messagesent to a specific destination
    /// </summary>
    public class MessageDeliveryStatus
    {
        /// <summary>
        /// One instance exists for each destination of a sent message. The XmlElement names must
        /// match the service response for deserialization to fill these fields.
        /// </summary>
        private string destinationUri;
        private MessageStatus messageStatus;

        /// <summary>
        /// Gets or sets the destination uri
        /// </summary>
        [XmlElement(ElementName = "destinationUri")]
        public string DestinationUri
        {
            get { return destinationUri; }
            set { destinationUri = value; }
        }
        /// <summary>
        /// Gets or sets the status of the message
        /// </summary>
        [XmlElement(ElementName = "messageStatus")]
        public MessageStatus MessageStatus
        {
            get { return messageStatus; }
            set { messageStatus = value; }
        }
    }
}
