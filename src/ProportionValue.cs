/*
 * Weighted random choice: ProportionValue pairs a value with its probability. ChooseByRandom draws
 * one number in [0, 1) and walks the pairs in order, subtracting each proportion until the
 * remainder falls below one. If the walk ends first, including on an empty collection, it throws.
 */
using System;
using System.Collections.Generic;
public class ProportionValue<T>
{
    public double Proportion {get;set;}
    public T Value {get;set;}
}
public static class ProportionValue
{
    private static Random random = new Random();

    public static ProportionValue<T> Create<T>(double proportion, T value)
    {
        return new ProportionValue<T>()
        {
            Proportion = proportion,
            Value = value,
        };
    }

    public static T ChooseByRandom<T>(
        this IEnumerable<ProportionValue<T>> collection)
    {
        double rand = random.NextDouble();

        foreach(ProportionValue<T> pair in collection)
        {
            if(rand < pair.Proportion)
            {
                return pair.Value;
            }
            // E.g. weights 0.2 then 0.8 with a draw of 0.5: 0.5 is not below 0.2, so it becomes
            // 0.3, which is below 0.8, and the second value is returned.
            rand -= pair.Proportion;
        }
    
        throw new System.InvalidOperationException(
            "The proportions in the collection do not add up to 1.");
    }
}
