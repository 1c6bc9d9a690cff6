/*
 * Wraps the destroyed Shape. Statistics counts SHAPE_DESTROYED messages without reading the shape.
 */
namespace sdk.messaging.messages
{
    public class ShapeDestroyedMsg : IMessage
    {
        private Shape shape;

        public ShapeDestroyedMsg(Shape shape)
        {
            this.shape = shape;
        }

        public MessageType Type
        {
            get { return MessageType.SHAPE_DESTROYED; }
        }

        public Shape Shape
        {
            get { return shape; }
        }
    }
}
