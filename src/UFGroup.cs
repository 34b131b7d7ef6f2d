/*
 * Attribute holding a group name, used here to tag view-model fields.
 */
using System;

public class UFGroup : Attribute
{
    public UFGroup(string viewModelProperties)
    {
        Name = viewModelProperties;
    }

    public string Name { get; set; }
}
