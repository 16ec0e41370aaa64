/*
 * Declares a single method returning the Type of a component's registered base class.
 */
using System;

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
