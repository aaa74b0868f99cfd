/*
 * Init takes a success callback and a failure callback receiving a type and the object.
 */
using System;

namespace GarvaFen {
    public interface _IALInitRefObj {
        void init(Action _call, Action<Type, _IALInitRefObj> _onFail);
        Action finalDelegate { get; }
    }
}
