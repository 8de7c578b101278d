/*
 * Prism event carrying the Type of the feature the user just selected.
 */
using Prism.Events;
using System;

namespace QuaveLin.UI
{
    public class FeatureChangedEvent : PubSubEvent<Type>
    {
    }
}
