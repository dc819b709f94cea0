using System.Collections.ObjectModel;
using SYRIVO.Sdk.Core;

namespace SYRIVO.Sdk.Messaging.InboundCapability
{
    /// <summary>
    /// This is the Manager class that provides the Web Service objects for messaging <see cref="OutboundMessage">OutboundMessage</see> 
    /// and retrieving <see cref="Message">Message</see> requests
    /// </summary>
    public class MessagingInboundManager
    {
       /// <summary>
       /// Each manager owns one service proxy, and that proxy resolves its endpoint from the
       /// "MessagingInbound" configuration entry when it is constructed.
       /// </summary>
       private MessagingInboundService messagingInboundService;

        /// <summary>
        /// Constructor for Messaging Inbound Manager
        /// </summary>
        public MessagingInboundManager()
        {
            messagingInboundService = new MessagingInboundService();
        }

        /// <summary>
        /// This method sends an outbound message given the recipients of the message and the text of the message
        /// </summary>
        /// <param name="recipients">the destination/recipient uri</param>
        /// <param name="messageText">the message being sent to the destination uri</param>
        /// <returns>the outbound message created by the params</returns>
        public OutboundMessage SendMessage(Collection<string> recipients, string messageText)
        {
            // The arguments are validated before any network call, so invalid input fails locally
            // and no request is sent.
            ParameterValidation.ValidateCollectionAndElements("recipients", recipients);
            ParameterValidation.Validate("messageText", messageText);

            // If the service faults, the SoapException is converted by ExceptionResolver and
            // thrown, and no OutboundMessage is built.
            string outboundMessageId = messagingInboundService.sendMessage(recipients, messageText);
                      
            OutboundMessage outboundMessage = new OutboundMessage();

            // This is the caller's own collection, not a copy. The returned OutboundMessage shares
            // it, so later changes by the caller show up in that message.
            outboundMessage.RecipientUris = recipients;
            outboundMessage.MessageText = messageText;
            outboundMessage.MessageId = outboundMessageId;

            return outboundMessage;
        }

        /// <summary>
        /// This method sends an outbound message given the outbound message object that is passed in as a parameter
        /// </summary>
        /// <param name="message">the outbound message object that includes information for the message that should be sent
        /// to the recipients uri's
        /// /// </param>
        /// <returns>the outbound message complete with the outbound message Id</returns>
        public OutboundMessage SendMessage(OutboundMessage message)
        {
            // Only the message reference is validated here. Its RecipientUris and MessageText go
            // to the service exactly as they are.
            ParameterValidation.Validate("message", message);

            // This updates the object passed in and returns that same instance, so the caller's
            // message gains the new MessageId.
            message.MessageId = messagingInboundService.sendMessage(message.RecipientUris, message.MessageText);

            return message;
        }

        /// <summary>
        /// This method sends an outbound message given the recipient and the message text as params
        /// </summary>
        /// <param name="recipient">the destination/recipient uri</param>
        /// <param name="messageText">the message being sent to the destination/recipient uri</param>
        /// <returns>the outbound message created by the passed in params</returns>
        public OutboundMessage SendMessage(string recipient, string messageText)
        {
            ParameterValidation.Validate("recipient", recipient);
            ParameterValidation.Validate("messageText", messageText);

            // The service accepts only a collection of recipients, so the single recipient is
            // wrapped in a one-element collection.
            Collection<string> recipientUris = new Collection<string>();
            recipientUris.Add(recipient);
            string outboundMessageId = messagingInboundService.sendMessage(recipientUris, messageText);

            OutboundMessage outboundMessage = new OutboundMessage();
            outboundMessage.RecipientUris = recipientUris;
            outboundMessage.MessageText = messageText;
            outboundMessage.MessageId = outboundMessageId;

            return outboundMessage;
        }

        /// <summary>
        /// This method sends an outbound message with eventing given the recipients of the message and the text of the message
        /// </summary>
        /// <param name="recipients">the destination/recipient uri</param>
        /// <param name="messageText">the message being sent to the destination uri</param>
        /// <returns>the outbound message created by the params</returns>
        public OutboundMessage SendMessageWithEventing(Collection<string> recipients, string messageText, string url)
        {
            ParameterValidation.ValidateCollectionAndElements("recipients", recipients);
            ParameterValidation.Validate("messageText", messageText);
            ParameterValidation.Validate("url", url);

            string outboundMessageId = messagingInboundService.sendMessageWithEventing(recipients, messageText, url);

            OutboundMessage outboundMessage = new OutboundMessage();

            outboundMessage.RecipientUris = recipients;
            outboundMessage.MessageText = messageText;
            // The callback url is stored as well, so the returned message records where delivery
            // events are sent.
            outboundMessage.Url = url;
            outboundMessage.MessageId = outboundMessageId;

            return outboundMessage;
        }

        /// <summary>
        /// This method sends an outbound message given the recipient and the message text as params with eventing
        /// </summary>
        /// <param name="recipient">the destination/recipient uri</param>
        /// <param name="messageText">the message being sent to the destination/recipient uri</param>
        /// <returns>the outbound message created by the passed in params</returns>
        public OutboundMessage SendMessageWithEventing(string recipient, string messageText, string url)
        {
            ParameterValidation.Validate("recipient", recipient);
            ParameterValidation.Validate("messageText", messageText);
            ParameterValidation.Validate("url", url);

            // The single recipient is wrapped in a new one-element collection, which the returned
            // message then owns.
            Collection<string> recipientUris = new Collection<string>();
            recipientUris.Add(recipient);
            string outboundMessageId = messagingInboundService.sendMessageWithEventing(recipientUris, messageText, url);

            OutboundMessage outboundMessage = new OutboundMessage();
            outboundMessage.RecipientUris = recipientUris;
            outboundMessage.MessageText = messageText;
            outboundMessage.Url = url;
            outboundMessage.MessageId = outboundMessageId;
            return outboundMessage;
        }

        /// <summary>
        /// Gets the outbound status of message
        /// </summary>
        /// <param name="messageId">the message Id of the message</param>
        /// <returns>The message status</returns>
        public Collection<MessageDeliveryStatus> GetMessageDeliveryStatuses(string messageId)
        {
            // Delivery statuses come back as one entry per destination of the given message.
            ParameterValidation.Validate("messageId", messageId);    
            return messagingInboundService.getMessageDeliveryStatuses(messageId);
        }

        /// <summary>
        /// Retrieves an incoming messages for the service
        /// </summary>
        /// <returns>The incoming messages for the service</returns>
        public Collection<Message> GetReceivedMessages()
        {
            // This overload passes an empty keyword instead of null and skips validation.
            return messagingInboundService.getReceivedMessages("");
        }
        
        /// <summary>
        /// Retrieves an incoming messages for the service
        /// </summary>
        /// <param name="keyword">Filter by a keyword</param>
        /// <returns>The incoming messages for the service</returns>
        public Collection<Message> GetReceivedMessages(string keyword)
        {
            // This uses CheckNotNull rather than the Validate call used for other string
            // arguments.
            ParameterValidation.CheckNotNull("keyword", keyword);    
            return messagingInboundService.getReceivedMessages(keyword);
        }

        /// <summary>
        /// This method clears the received messages if they are not needed that are received and sent 
        /// to the messaging service
        /// </summary>
        /// <param name="msgIds">the collection of message Ids to indicate which messages to clear</param>
        /// <returns>the number of messages that were cleared from the message service</returns>
        public int ClearReceivedMessages(Collection<string> msgIds)
        {
            // The collection and each of its ids are validated before the request is made.
            ParameterValidation.ValidateCollectionAndElements("msgIds", msgIds);
            // The count returned is whatever the service reports as cleared.
            return messagingInboundService.clearReceivedMessages(msgIds); 
        }

        /// <summary>
        /// This method is single operation version of clear the received messages if they are not needed 
        /// that are received and sent to the messaging service
        /// </summary>
        /// <param name="msgId">the message Id to indicate which message to clear</param>
        /// <returns>the number of messages that were cleared from the message service</returns>
        public int ClearReceivedMessages(string msgId)
        {
            ParameterValidation.Validate("msgId", msgId);
            Collection<string> messageIds = new Collection<string>();
            // The single id is wrapped because the service accepts only a collection of ids.
            messageIds.Add(msgId);
            return messagingInboundService.clearReceivedMessages(messageIds);
        }
    }
}
