/*
 * Routes messages for one main order to handlers kept in an array indexed by sub-order. Handlers
 * are placed with regDealer, and then dispathProtocol reads a sub-order byte from the buffer and
 * forwards the buffer to the matching handler.
 */
namespace ALBasicProtocolPack
{
    using UnityEngine;

    /// <summary>
    /// ALBasicProtocol main order dealer.
    /// </summary>
    public class ALBasicProtocolMainOrderDealer
    {
        private byte mainOrder;
        private _IALBasicProtocolSubOrderInterface[] dealArray;

        public ALBasicProtocolMainOrderDealer(byte _mainOrder, int _protocolMaxTypeNum)
        {
            this.mainOrder = _mainOrder;
            // Sized max plus one so that a sub-order equal to _protocolMaxTypeNum is still a valid
            // index; for example, a max of 5 gives slots 0 to 5.
            this.dealArray = new _IALBasicProtocolSubOrderInterface[_protocolMaxTypeNum + 1];
        }

        /// <summary>
        /// To get this main order.
        /// </summary>
        /// <returns></returns>
        public byte getMainOrder()
        {
            return this.mainOrder;
        }

        /// <summary>
        /// Registe a new dealer.
        /// </summary>
        /// <param name="_dealer">_dealer.</param>
        public void regDealer(_IALBasicProtocolSubOrderInterface _dealer)
        {
            if (this.dealArray == null)
            {
                return;
            }

            // A main-order mismatch is only logged, and the handler is still stored below.
            if (_dealer.getMainOrder() != this.mainOrder)
            {
                Debug.LogError(this.mainOrder + " doesn't match the dealer's(" + _dealer.GetType() + ") main order: " + _dealer.getMainOrder() + "!");
            }

            int subOrder = GarvaFen.ALCommon.byte2int(_dealer.getSubOrder());

            if (subOrder >= this.dealArray.Length)
            {
                Debug.LogError(this.mainOrder + " Protocol dispather don't have " + subOrder + " size list to save the dealer obj!");
                return;
            }

            // A later handler with the same sub-order replaces the earlier one.
            this.dealArray[subOrder] = _dealer;
        }

        /// <summary>
        /// Dispath the protocol.
        /// </summary>
        /// <param name="_dealer">_dealer.</param>
        /// <param name="_msg">_message buffer.</param>
        public bool dispathProtocol(_IALProtocolDealer _dealer, ALProtocolBuf _msg)
        {
            if (_msg == null)
            {
                return false;
            }

            // The byte from get() picks the handler slot.
            byte subOrder = _msg.get();

            if (subOrder >= this.dealArray.Length)
            {
                return false;
            }

            // Returns false when the message is null, the sub-order is out of range or no handler
            // is stored, and true once a handler has been called.
            if (this.dealArray[subOrder] != null)
            {
                this.dealArray[subOrder].dealProtocol(_dealer, _msg);
                return true;
            }

            return false;
        }
    }
}
