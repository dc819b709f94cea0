using System;
using System.Xml.Serialization;


namespace SYRIVO.Sdk.Messaging.InboundCapability
{
    /// <summary>
    /// Contains a received message
    /// </summary>
    public class Message
    {
        /// <summary>
        /// The XmlElement names bind these properties to the service response. Renaming one of them
        /// leaves the matching property unset after deserialization.
        /// </summary>
        private string messageId;
        private string keyword;
        private string senderUri;
        private string destinationUri;
        private string messageText;
        /// <summary>
        /// DateTime is a value type, so if the response has no receiveTime element this keeps its
        /// default value instead of being null.
        /// </summary>
        private DateTime receiveTime;
    
        /// <summary>
        /// Gets or sets the message id
        /// </summary>
        [XmlElement(ElementName = "messageId")]
        public string MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        /// <summary>
        /// Gets or sets the keyword of the message
        /// </summary>
        [XmlElement(ElementName = "keyword")]
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; }
        }

        /// <summary>
        /// Gets or sets the sender uri of the message
        /// </summary>
        [XmlElement(ElementName = "senderUri")]
        public string SenderUri
        {
            get { return senderUri; }
            set { senderUri = value; }
        }

        /// <summary>
        /// Gets or sets the destination uri of the message
        /// </summary>
        [XmlElement(ElementName = "destinationUri")]
        public string DestinationUri
        {
            get { return destinationUri; }
            set { destinationUri = value; }
        }

        /// <summary>
        /// Gets or sets the message text
        /// </summary>
        [XmlElement(ElementName = "messageText")]
        public string MessageText
        {
            get { return messageText; }
            set { messageText = value; }
        }

        /// <summary>
        /// Gets or sets the time the message was received
        /// </summary>
        [XmlElement(ElementName = "receiveTime")]
        public DateTime ReceiveTime
        {
            get { return receiveTime; }
            set { receiveTime = value; }
        }

    }
}
