CREATE TABLE Item (
    ItemId uniqueidentifier NOT NULL PRIMARY KEY,
    ParentItemId uniqueidentifier NULL,
    Name nvarchar(512) NOT NULL,
    Content varbinary(max) NULL
)
