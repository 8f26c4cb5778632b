/*
 * Registers factory functions with VariableFactory for eight variable types: Color, Gradient,
 * Pattern, Font, TextAlignment, Margin, Size and SizeAlignment. Each function takes a name and
 * returns a new variable of the matching class with that name, a newly created channel id and a
 * NullRestriction. These functions reach the factory only when Setup runs. A second call registers
 * every type again, and what that does is up to RegisterType.
 */
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public static class VariableSetup
    {
        public static void Setup()
        {
            // CreateChannelId is called inside the function, so each variable it creates gets its
            // own id rather than one shared at registration time.
            VariableFactory.RegisterType(VariableType.Color, name =>
            {
                return new ColorVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            VariableFactory.RegisterType(VariableType.Gradient, name =>
            {
                return new GradientVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            VariableFactory.RegisterType(VariableType.Pattern, name =>
            {
                return new PatternVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            VariableFactory.RegisterType(VariableType.Font, name =>
            {
                return new FontVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            // Creating the first TextAlignmentVariable or SizeAlignmentVariable also runs that
            // class's static constructor, which registers its variable applier.
            VariableFactory.RegisterType(VariableType.TextAlignment, name =>
            {
                return new TextAlignmentVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            VariableFactory.RegisterType(VariableType.Margin, name =>
            {
                return new MarginVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            // The new SizeVariable has Width and Height at the double default of 0, since neither
            // is set here.
            VariableFactory.RegisterType(VariableType.Size, name =>
            {
                return new SizeVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
            VariableFactory.RegisterType(VariableType.SizeAlignment, name =>
            {
                return new SizeAlignmentVariable
                {
                    Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction()
                };
            });
        }
    }
}
