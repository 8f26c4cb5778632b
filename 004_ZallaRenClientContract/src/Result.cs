/*
 * Holds either a success value or an error, flagged by IsSuccess; Success and Failure set the
 * unused side to its default, and the JsonConstructor lets serializers rebuild all three members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract;

#nullable disable
public sealed class Result<T, TError>
{
    [JsonConstructor]
    public Result(T value, bool isSuccess, TError error) { Value = value; IsSuccess = isSuccess; Error = error;}

    [MemberNotNullWhen(true, nameof(Value))]
    [MemberNotNullWhen(false, nameof(Error))]
    public bool IsSuccess { get; }
    public T Value { get; }
    public TError Error { get; }

    /// <summary>
    /// Copies both members into out parameters in one call; the side not matching IsSuccess comes
    /// back as its type's default.
    /// </summary>
    public bool GetValueOrError([NotNullWhen(true)] out T value, [NotNullWhen(false)] out TError error)
    {
        if (this.IsSuccess)
        {
            value = Value;
            error = default!;
            return true;
        }
        else
        {
            value = default!;
            error = Error;
            return false;
        }
    }

    public static Result<T, TError> Success(T value) => new(value, true, default!);
    public static Result<T, TError> Failure(TError error) => new(default!, false, error);
}
#nullable restore
