-- SampleDB for the SQL Server stand-in: SQLite statements with SQL Server's column types, which
-- the stand-in reports to the client. Point3D values are kept as their "x,y,z" text.
CREATE TABLE Customers (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    FirstName varchar(50),
    LastName varchar(50),
    MiddleInitial nchar(1));

CREATE TABLE Orders (
    OrderID INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderDate datetime,
    ShipTo varchar(50),
    ShipAddress varchar(100),
    ShipCity varchar(50),
    ShipState varchar(2),
    ShipZip varchar(10));

CREATE TABLE OrderItems (
    OrderID int REFERENCES Orders(OrderID),
    SKU varchar(20),
    ItemDescription varchar(100),
    Price money);

CREATE TABLE GameObjects (
    ObjectID int PRIMARY KEY,
    Name varchar(50),
    Location Point3D);

INSERT INTO Customers (FirstName, LastName, MiddleInitial) VALUES
    ('Jane', 'Roe', 'A'),
    ('John', 'Doe', 'B'),
    ('Alex', 'Sample', 'C'),
    ('Maria', 'Garcia', 'D'),
    ('Wei', 'Chen', 'E'),
    ('Fatima', 'Khan', 'F'),
    ('Ola', 'Nordmann', 'G'),
    ('Kofi', 'Mensah', 'H'),
    ('Ana', 'Silva', 'I'),
    ('Yuki', 'Tanaka', 'J');

INSERT INTO Orders (OrderDate, ShipTo, ShipAddress, ShipCity, ShipState, ShipZip) VALUES
    ('2026-01-15 00:00:00', 'Jane Roe', '1 Main Street', 'Somewhere', 'NY', '10001'),
    ('2026-02-03 00:00:00', 'John Doe', '22 Oak Avenue', 'Elsewhere', 'CA', '90001'),
    ('2026-03-21 00:00:00', 'Alex Sample', '1 Somewhere Lane', 'Somewhere', 'NY', '10002'),
    ('2026-04-09 00:00:00', 'Maria Garcia', '5 Pine Road', 'Anytown', 'TX', '73301');

INSERT INTO OrderItems (OrderID, SKU, ItemDescription, Price) VALUES
    (1, 'BK-100', 'Backpack', 49.99),
    (1, 'TN-200', 'Tent', 129.5),
    (2, 'MP-300', 'Map', 5.25),
    (3, 'AN-400', 'Anvil', 89),
    (3, 'MP-300', 'Map', 5.25),
    (3, 'BK-100', 'Backpack', 49.99);

INSERT INTO GameObjects (ObjectID, Name, Location) VALUES
    (1, 'Player', '0,0,0'),
    (2, 'Tree', '3,4,0'),
    (3, 'Rock', '1,2,2'),
    (4, 'Castle', '10,-20,5');
